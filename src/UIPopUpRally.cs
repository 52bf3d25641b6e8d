/*
 * Lets the player pick one of five rally options, kept in selected as 0 to 4, then opens the march
 * preparation popup for the current field tile. OnClickOK stores the choice in GameData, closes,
 * and for a sanctuary tile first fetches sanctuary info before picking the next popup.
 */
using UnityEngine;

public class UIPopUpRally : UIPopUpRoot
{

	public int selected = 0;

	public GameObject iconCheck1;
	public GameObject iconCheck2;
	public GameObject iconCheck3;
	public GameObject iconCheck4;
	public GameObject iconCheck5;

	// Use this for initialization
	void Start ()
	{

	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	public void OnClickCheck(GameObject go)
	{
		iconCheck1.SetActive(false);
		iconCheck2.SetActive(false);
		iconCheck3.SetActive(false);
		iconCheck4.SetActive(false);
		iconCheck5.SetActive(false);

		// chk1 to chk5 map to 0 to 4; any other name leaves all five marks off and selected
		// unchanged.
		if(go.name == "chk1")
		{
			selected = 0;

			iconCheck1.SetActive(true);
		}
		else
			if(go.name == "chk2")
		{
			selected = 1;
			
			iconCheck2.SetActive(true);
		}
		else
			if(go.name == "chk3")
		{
			selected = 2;
			
			iconCheck3.SetActive(true);
		}
		else
			if(go.name == "chk4")
		{
			selected = 3;
			
			iconCheck4.SetActive(true);
		}
		else
			if(go.name == "chk5")
		{
			selected = 4;

			iconCheck5.SetActive(true);
		}
	}

	public void OnClickOK()
	{
		GameData.sGameData.mRallySelectedTime = selected;
		OnClose();

		Boomlagoon.JSON.JSONArray data = GameData.sGameData.currentFieldTile;
		Common.TILE_TYPE tileType = (Common.TILE_TYPE)data[3].Int;

		if(Common.isSanctuary(tileType))
		{
			Boomlagoon.JSON.JSONObject jsonData = new Boomlagoon.JSON.JSONObject();
			jsonData.Add("tileID", data[0].Long);
			Network.sNetwork.Send("getEmpireSanctuaryInfo", jsonData, (Boomlagoon.JSON.JSONArray json) => {
				
				int result = (int)json[0].Number;
				
				if(result == 0)
				{
					Boomlagoon.JSON.JSONArray param = mParam3[1].Array;

					long allianceID = param[7].Long;

					string nextPopUp = string.Empty;
					
					// A non-zero alliance ID at index 7 of mParam3[1] chooses next popup 6,
					// otherwise 17; a non-zero result opens nothing.
					if(allianceID != 0)
						nextPopUp = 6+string.Empty;
					else
						nextPopUp = 17+string.Empty;
					
					UIMgrMenu.Instance.AddPopUp(Common.UI_ID.READY_TO_MARCH, nextPopUp, string.Empty, param);
				}
			}, null, true, true, false);
		}
		else
		{
			// Any tile that is not a sanctuary goes straight to next popup 2.
			string nextPopUp = 2+string.Empty;
			
			UIMgrMenu.Instance.AddPopUp(Common.UI_ID.READY_TO_MARCH, nextPopUp, string.Empty);
		}
	}
}
