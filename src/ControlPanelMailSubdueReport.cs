/*
 * Fills a subdue battle report from a mail JSONArray. It takes the target coordinates from entry
 * 9, the sender name from entries 1 and 8, and the timestamp from entry 3. The entry 5 payload
 * holds the result, an equipment loot list, and optional bandit and silver entries. The left card
 * shows the local player and the right card the sender. The loot grid is cleared and rebuilt from
 * goPrefab[0] on each call.
 */
using UnityEngine;
using System;
using Boomlagoon.JSON;

public class ControlPanelMailSubdueReport : MonoBehaviour 
{
	private JSONArray dbMail = null;
	
	// 文字（箭頭要動的）
	public UILabel lblLocation;
	public UILabel lblTime;
	public UILabel lblResult;

	// 戰力
	public UILabel[] lblTotalTroops;
	public UILabel[] lblLoseTroops;
	public UILabel[] lblLiveTroops;
	// 圖（城徽/mob攻擊小圖）
	public ShogunIconCard[] iconShogun;
	public UISprite iconBandit;
	
	public GameObject[] goPrefab;

	public GameObject panelLoot;
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	
	public void SetData(JSONArray data)
	{
		dbMail = data;
		string fromLocal = dbMail[1].Str;
		JSONArray fromArray = dbMail[8].Array;
		fromLocal = Common.ConvertLocal(fromLocal, fromArray);
		
		// 座標
		JSONArray toArray = dbMail[9].Array;
		lblLocation.text = Common.ConvertLocation(toArray[0].Int, toArray[1].Int, toArray[2].Int);       

		// 時間
		GameObject go = this.gameObject;
		JSONArray infoData = dbMail[5].Array;
		
		double tz = TimeZoneInfo.Local.GetUtcOffset(DateTime.Now).TotalSeconds;
		DateTime dt = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
		dt = dt.AddSeconds(dbMail[3].Long + tz);
		lblTime.text = dt.ToString("yyyy/MM/dd HH:mm:ss");
		
		// result
		int result = infoData[0].Int;
		
		// 兩方戰力
		for(int i=0; i<2; ++i)
		{
			int pos =i;
			// Total, lost and surviving counts are set to zero for both sides, whatever the
			// payload holds.
			lblTotalTroops[pos].text = Common.ConvertCommaNumber(0);
			lblLoseTroops[pos].text = Common.ConvertCommaNumber(0);
			lblLiveTroops[pos].text = Common.ConvertCommaNumber(0);
		}
		
		// Result 1 uses key 1883 and any other value uses 1874. Both use the same green.
		if(result == 1)
		{
			lblResult.text = Localization.Get("1883");
			lblResult.color = new Color32(144, 255, 0, 255);
		}
		else
		{
			lblResult.text = Localization.Get("1874");
			lblResult.color = new Color32(144, 255, 0, 255);
		}

		// 加Icon
		for(int i=0; i<2; ++i)
		{
			// Each side's card is found by the fixed path Scroll View/Table/panelShogun/shogun_0
			// or shogun_1.
			GameObject goShogun = Common.FindChildObject(go, "Scroll View", "Table", "panelShogun", "shogun_"+i);
			GameObject goInfo = Common.FindChildObject(goShogun, "panelInfo");
			UILabel lblName = Common.FindChildObject(goShogun, "panelName", "Label").gameObject.GetComponent<UILabel>();
			ShogunIconCard shogunIconCard = iconShogun[i];
			
			if(i == 0)  // 左邊是主角圖像
			{
				shogunIconCard.SetShogunCode(GameData.sGameData.GetMyShogunCode());
				lblName.text = GameData.sGameData.GetMyName();
			}
			else
			{
				lblName.text = fromLocal;
			}
		}
		
		GameObject panelLoot = Common.FindChildObject(go, "Scroll View", "Table", "panelResource", "panelLoot", "Grid");
		// Old loot is removed first, so repeated SetData calls don't pile up rows.
		NGUITools.DestroyChildren(panelLoot.transform);
		
		JSONArray equipArray = infoData[4].Array;
		for (int i = 0; i < equipArray.Length; i++)
		{
			// Each loot entry passes its first two values as the first two SetCode arguments of a
			// new goPrefab[0] clone.
			JSONArray equip = equipArray[i].Array;
			
			GameObject goEquip = GameObject.Instantiate(goPrefab[0]);
	        PanelEquipment itemCtrl = goEquip.GetComponent<PanelEquipment>();
			itemCtrl.SetCode(equip[0].Int, equip[1].Int, 0);
	        goEquip.transform.SetParent(panelLoot.transform, false);
		}
		panelLoot.GetComponent<UIGrid>().enabled = true;
		
		// The optional sixth entry gives a tile type at index 1. The three bandit types each set a
		// fixed icon on the right card; any other type leaves the icon unchanged.
		if(infoData.Length >= 6)
		{
			JSONArray banditArray = infoData[5].Array;
			int resType = banditArray[1].Int;
			int resTileLv = banditArray[2].Int;
			
			UISprite sprResourceObj = Common.FindChildObject(iconShogun[1].gameObject, "icon").GetComponent<UISprite>();
			
			switch((Common.TILE_TYPE)resType)
			{
			case Common.TILE_TYPE.bandit_1:
				sprResourceObj.spriteName = "icon_30103005";
				break;
			case Common.TILE_TYPE.bandit_2:
				sprResourceObj.spriteName = "icon_30103015";
				break;
			case Common.TILE_TYPE.bandit_3:
				sprResourceObj.spriteName = "icon_30103025";
				break;
			}
		}
		
		// The optional seventh entry is the silver gained, comma-formatted into the text for key
		// 3207.
		if (infoData.Length >= 7) 
		{
			long gainRes = infoData[6].Int;
			UILabel lblResource = Common.FindChildObject(this.gameObject, "Scroll View", "Table", "panelResource", "lblGainSilver").GetComponent<UILabel>();
			lblResource.text = Common.ConvertLocal("3207", Common.ConvertCommaNumber(gainRes));
		}	
	}
}
