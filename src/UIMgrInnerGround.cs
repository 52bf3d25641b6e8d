/*
 * Runs the inner-ground build menu. Awake hides buttons for buildings the kingdom already owns and
 * opens the first panel, and in the tutorial Start moves the barrack for the player's class to the
 * front. A click stores the button's numeric name as the building code on mKingdomGround,
 * refreshes the top bar and moves the large frame highlight to that button.
 */
using UnityEngine;
using UnityEngine.UI;

using BestHTTP;
using Boomlagoon.JSON;

public class UIMgrInnerGround : UIMgrBuildingRoot
{
	public static UIMgrInnerGround Instance;

	public GameObject panel1;
	public GameObject currentBuilding;
	public GameObject[] BuildList;
	public UIGrid buildGrid;

	void Awake()
	{
		InitRoot(true);
		Instance = this;
		currentBuilding = null;
		
		HaveBuildHide();
		
		ChangePanel(panel1, true);
	}

	void Start()
	{
        if(UIMgrTutorial.sInstance.isON)
        {
            Debug.Log("GetMyShogunClass() = " + GameData.sGameData.GetMyShogunClass());

            int building = 0;

            // The class picks BuildList index 0-3, and any other class keeps 0. SetSiblingIndex(0)
            // makes that button the first child so the grid places it first.
            switch(GameData.sGameData.GetMyShogunClass())
            {
                case Common.CLASS_CODE.INFANTRY:
                    building = 0;
                    break;

                case Common.CLASS_CODE.ARCHERY:
                    building = 1;
                    break;

                case Common.CLASS_CODE.CAVALRY:
                    building = 2;
                    break;

                case Common.CLASS_CODE.ASSASSIN:
                    building = 3;
                    break;
            }

            BuildList[building].transform.SetSiblingIndex(0);
        }
	}

	void OnDestroy()
	{
		DestroyRoot();
	}

	// 1.건물 보유 여부에 따라. button을 disable 시킴
	public void HaveBuildHide()
	{
		for(int i = 0; i < BuildList.Length; ++i)
		{
			// Button names must parse as integers, since they are cast to building codes.
			if(UIMgrKingdom.Instance.GetNumBuilding((Common.BUILDING_CODE)int.Parse(BuildList[i].name)) > 0)
			{
				BuildList[i].SetActive(false);
			}
		}

		buildGrid.enabled = true;
	}

	public override void OnChangePanel()
	{
		base.OnChangePanel();
	}

	public void OnClickBuilding(GameObject go)
	{
		Common.BUILDING_CODE bCode = (Common.BUILDING_CODE)int.Parse(go.name);
				
		switch(bCode)
		{
		case Common.BUILDING_CODE.BARRACK_INFANTRY:
		case Common.BUILDING_CODE.BARRACK_ARCHERY:
		case Common.BUILDING_CODE.BARRACK_CAVALRY:
		case Common.BUILDING_CODE.BARRACK_ASSASSIN:
			UIMgrTutorial.sInstance.Check(this.gameObject.name, "panelBarrack");
			break;
		}

		mKingdomGround.BuildingCode = int.Parse(go.name);

		JSONObject buildData = ScriptManager.sInstance.GetBuilding(mKingdomGround.BuildingCode, 1);

		UpdateBuilding();

        // The previous button gets the small frame back. On the first click nothing is selected
        // yet.
        if (currentBuilding != null)       
        {
            UISprite sprite = Common.FindChildObject(currentBuilding, "frame").GetComponent<UISprite>();
            sprite.spriteName = "100_panelIconS200";
        }

        currentBuilding = go;

        UISprite sprite2 = Common.FindChildObject(currentBuilding, "frame").GetComponent<UISprite>();
        sprite2.spriteName = "100_panelIconB200";
    }

	protected void UpdateBuilding()
	{
		uiTop.SetData(mKingdomGround);

		if(currentPanel == uiNeedUpgrade.gameObject)
		{
			// On the upgrade panel, level 30 or more backs out and returns before the upgrade data
			// is refreshed.
			if(mKingdomGround.BuildingLevel >= 30)
			{
				OnBack();
				return;
			}

			uiTop.GoUpgrade();
		}
		else if(mKingdomGround.BuildingCode == (int)Common.BUILDING_CODE.GROUND)
		{
			// Plain ground gets no top-bar mode, and other buildings get the home mode.
			uiTop.GoNone();
		}
		else
		{
			uiTop.GoHome();
		}
		
		uiNeedUpgrade.SetBuildingData(mKingdomGround.BuildingCode, mKingdomGround.BuildingLevel);
	}

}
