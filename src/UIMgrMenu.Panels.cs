/*
 * Handles menu buttons, opens building and feature panels, turns map tile taps into server
 * requests, and processes socket pushes for chat, mail, quests and shogun stats. Both OpenPanel
 * overloads share one panel stack: mPanelsById caches a panel per UI id, mCurrentPanel is the
 * visible one, and mPanelList holds hidden panels behind it. A cached panel found in that hidden
 * list is brought back instead of being rebuilt. ShowPanelTileInfo stores the tapped tile in
 * GameData.currentFieldTile, and later handlers such as OnClickResourceSupport and
 * OnClickConfirmScout read its x and y from there. Alarm texts queue in a list that one coroutine
 * at a time drains.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Boomlagoon.JSON;

using Random = UnityEngine.Random;

using CHAT_TYPE = Common.CHAT_TYPE;

public partial class UIMgrMenu : MonoBehaviour
{
	public void OnClickResourceSupport()
	{
		// Positions 0 to 6 are all 0.0f, so the target tile's x lands at index 7 and its y at
		// index 8 of the popup parameter array.
		JSONArray param = new JSONArray();
		param.Add(0.0f);
		param.Add(0.0f);
		param.Add(0.0f);
		param.Add(0.0f);
		param.Add(0.0f);
		param.Add(0.0f);
		param.Add(0.0f);
		// Index 1 of currentFieldTile is x and index 2 is y, the same layout ShowPanelTileInfo
		// reads from a tapped tile.
		param.Add(GameData.sGameData.currentFieldTile[1].Int);
		param.Add(GameData.sGameData.currentFieldTile[2].Int);
		
		UIMgrMenu.Instance.AddPopUp(Common.UI_ID.POPUP_RESOURCE_SUPPORT, mCurrentUID.ToString(), mCurrentName, param, null);
	}
	
	public void OnClickTroopsSupport()
	{
		// OnClickAttack opens the same popup with "0" here instead of "1", so this string is what
		// tells support apart from attack.
		AddPopUp(Common.UI_ID.READY_TO_MARCH, 1.ToString(), string.Empty, null, null);	
	}
	
	public void OnClickBattleMonitor()
	{
		// From the kingdom scene the empire map is opened first, and then the monitor panel is
		// opened on top of it.
		if (mCurrentScene == CURRENT_SCENE.KINGDOM) {
			OnClickEmpireMap();
		}
		ShowPanelBattleMonitor();
	}
	
	public void OnClickCloseEmpireSearch()
	{
		panelEmpireSearch.SetActive(false);
		ClosePopUp(panelEmpireSearch);
	}
	
	public void OnClickGoInEmpireSearch()
	{
		GameObject inputFrame = Common.FindChildObject(panelEmpireSearch, "sprFrame");
		UIInput uiInputX = Common.FindTransform(inputFrame.transform, new string[] { "lblX" }).gameObject.GetComponent<UIInput>();
		int x;
		// TryParse leaves 0 when the text is empty or not a number, so such input fails the range
		// check below.
		int.TryParse(uiInputX.value, out x);
		
		UIInput uiInputY = Common.FindTransform(inputFrame.transform, new string[] { "lblY" }).gameObject.GetComponent<UIInput>();
		int y;
		int.TryParse(uiInputY.value, out y);
		
		// Accepted coordinates are 1 to 600 for x and 1 to 800 for y, both inclusive. For example,
		// (600, 800) centers the map, while (0, 5) or (601, 5) shows the not-available panel and
		// keeps the search panel open.
		if (x <= 0 || y <= 0 || x > 600 || y > 800)
		{
			ShowPanelNotAvailable("1234");
			return;
		}
		
		UIMgrEmpire.Instance.CenterTile(x, y);
		panelEmpireSearch.SetActive(false);
		ClosePopUp(panelEmpireSearch);
	}
	
	
	public void OnClickAreaMap()
	{
		UIMgrMenu.Instance.OpenPanel(Common.UI_ID.PANEL_WORLD_MAP);
	}
	
	public void OnClickWorldMap()
	{
	}
	
	public void OnClickGlobalChatPanel()
	{
		// With no chat panel open, it opens on its default tab. Otherwise the current view is
		// backed out and the chat's first tab is selected.
		if (UIMgrChat.sInstance == null)
			OpenPanel(Common.UI_ID.CHAT);
		else
		{
			OnClickBack();
			UIMgrChat.sInstance.OnClickTab(UIMgrChat.sInstance.tab[0]);
		}
	}
	
	public void OnClickAllianceChatPanel()
	{
		// An alliance ID of 0 sends the player to the alliance panel instead of chat. The 1 passed
		// to OpenPanel arrives as its positionCode argument.
		if (GameData.sGameData.GetMyAllianceID() == 0)
			OpenPanel(Common.UI_ID.ALLIANCE);
		else if (UIMgrChat.sInstance == null)
			OpenPanel(Common.UI_ID.CHAT, 1);
		else
		{
			OnClickBack();
			UIMgrChat.sInstance.OnClickTab(UIMgrChat.sInstance.tab[1]);
		}
	}
	
	/// <summary>
	/// These forwarders pass only the position code. For ARMORY, FORGE, TREASURE and
	/// PANEL_HOSPITAL, OpenPanel then replaces it with the building's own position, or returns null
	/// if the kingdom has no such building.
	/// </summary>
	public void ShowPanelArmory(int positionCode, Common.BUILDING_CODE buildingCode, int buildingLevel = 0)
	{
		OpenPanel(Common.UI_ID.ARMORY, positionCode);
	}
	
	public void ShowPanelForge(int positionCode, Common.BUILDING_CODE buildingCode, int buildingLevel)
	{
		OpenPanel(Common.UI_ID.FORGE, positionCode);
	}
	
	public void ShowPanelTreasureHouse(int positionCode, Common.BUILDING_CODE buildingCode, int buildingLevel)
	{
		OpenPanel(Common.UI_ID.TREASURE, positionCode);
	}
	
	public void ShowPanelBattleMonitor()
	{
		OpenPanel(Common.UI_ID.BATTLE_MONITOR);
	}
	
	public void ShowPanelHospital(int positionCode, Common.BUILDING_CODE buildingCode, int buildingLevel)
	{
		OpenPanel(Common.UI_ID.PANEL_HOSPITAL, positionCode);
	}
	
	/// <summary>
	/// Runs only while the tutorial is active. It builds the tile detail array locally and shows
	/// the other-kingdom popup without any server request.
	/// </summary>
	public void TutorialPanelTileInfo(JSONArray fieldTile)
	{
		if(UIMgrTutorial.sInstance && UIMgrTutorial.sInstance.isON){
			GameData.sGameData.currentFieldTile = new JSONArray(fieldTile);
			
			JSONArray param = fieldTile;
            long tileID = param[0].Long;
            int x = param[1].Int;
            int y = param[2].Int;
            int type = param[3].Int;
            int state = param[4].Int;
            string name = param[5].Str;
            int level = param[6].Int;

            long currentTime = 999999;

            // Only the name, x, y and level slots come from the tapped tile, and every other slot
            // holds a fixed value.
            JSONArray arrayJSON = new JSONArray();
            arrayJSON.Add(currentTime);
            arrayJSON.Add(string.Empty);
            arrayJSON.Add(param[5].Str);	// name
            arrayJSON.Add(1130);
            arrayJSON.Add(61);
            arrayJSON.Add(0);
            arrayJSON.Add(param[1].Int);	// x
            arrayJSON.Add(param[2].Int);	// y
            arrayJSON.Add(0);
            arrayJSON.Add(0);
            arrayJSON.Add(string.Empty);
            arrayJSON.Add(param[6].Int);	// level
            arrayJSON.Add(string.Empty);
            arrayJSON.Add(0);
            arrayJSON.Add(0);
            
            // The last element is an empty nested array.
            arrayJSON.Add(new JSONArray());
            
			GameData.sGameData.currentTileDetailInfo = arrayJSON;
			// mCurrentUID and mCurrentName are what OnClickResourceSupport and OnClickConfirmScout
			// later send for the selected target.
			mCurrentUID = uid;
			mCurrentName = name;
			
			AddPopUp(Common.UI_ID.POPUP_OTHER_KINGDOM, string.Empty, string.Empty, arrayJSON, null);	
		}
	}
	
	/// <summary>
	/// fieldTile layout: 0 tile ID, 1 x, 2 y, 3 type, 4 state, 5 name, 6 level. Empty tiles get
	/// their popup at once. The listed object types send the tile ID to the server and leave the
	/// popup to the matching callback, and any other type closes the popup.
	/// </summary>
	public void ShowPanelTileInfo(JSONArray fieldTile)
	{
		GameData.sGameData.currentFieldTile = new JSONArray(fieldTile);

		// CallbackScoutToTile sets this flag back to false once the scout request is answered.
		PopUpManager.mPopUp = true;
		
		JSONArray param = fieldTile;
        long tileID = param[0].Long;
        int x = param[1].Int;
        int y = param[2].Int;
        int type = param[3].Int;
        int state = param[4].Int;
        string name = param[5].Str;
        int level = param[6].Int;

		switch ((Common.TILE_TYPE)type)
		{
		case Common.TILE_TYPE.empty:
			GameData.sGameData.currentTileDetailInfo = fieldTile;
			
			// A positive source tile ID on layer 3 at this position passes "notCamping" to the
			// empty-tile popup, and a zero or negative ID passes an empty string.
			int tileId = MonoSingleton<TiledManager>.Instance.getSourceLayerTileId(3, x, y);
			
			Instance.AddPopUp(Common.UI_ID.POPUP_EMPTY_TILE, (tileId > 0) ? "notCamping" : string.Empty);
			break;
		case Common.TILE_TYPE.sanctuary_1:
		case Common.TILE_TYPE.sanctuary_2:
		case Common.TILE_TYPE.sanctuary_3:
			{
	            JSONObject data = new JSONObject();
	            data.Add("tileID", fieldTile[0].Long);

	            Network.sNetwork.Send("getEmpireSanctuaryInfo", data, CallbackGetEmpireSanctuaryInfo);
			}
			break;
		case Common.TILE_TYPE.bandit_1:
		case Common.TILE_TYPE.bandit_2:
		case Common.TILE_TYPE.bandit_3:
			{
				JSONObject data = new JSONObject();
	            data.Add("tileID", fieldTile[0].Long);

	            Network.sNetwork.Send("getEmpireBanditObj", data, CallbackGetEmpireBanditObj);
			}
			break;
		case Common.TILE_TYPE.resource_1:
		case Common.TILE_TYPE.resource_2:
		case Common.TILE_TYPE.resource_3:
		case Common.TILE_TYPE.resource_4:
		case Common.TILE_TYPE.resource_5:
		case Common.TILE_TYPE.resource_6:
		case Common.TILE_TYPE.resource_7:
			{
				JSONObject data = new JSONObject();
	            data.Add("tileID", fieldTile[0].Long);

	            Network.sNetwork.Send("getEmpireResourceObj", data, CallbackGetEmpireResourceObj);
			}
			break;
		case Common.TILE_TYPE.kingdom:
			{
				JSONObject data = new JSONObject();
	            data.Add("tileID", fieldTile[0].Long);

	            Network.sNetwork.Send("getEmpireKingdomInfo", data, CallbackGetEmpireKingdomInfo);
			}
			break;
		case Common.TILE_TYPE.sanctuary_tower:
			{
				JSONObject data = new JSONObject();
				data.Add("tileID", fieldTile[0].Long);
				
				Network.sNetwork.Send("getEmpireSanctuaryTowerInfo", data, CallbackGetEmpireSanctuaryTowerInfo);
			}
			break;
		case Common.TILE_TYPE.camping:
			{
				JSONObject data = new JSONObject();
	            data.Add("tileID", fieldTile[0].Long);

	            Network.sNetwork.Send("getEmpireCampingInfo", data, CallbackGetEmpireCampingInfo);
			}
			break;
		default:
			ClosePopUp();
			break;
		}
	}
	
	public void OnClickCloseEidtFavorite()
	{
		panelEditFavorite.SetActive(false);
		ClosePopUp(panelEditFavorite);
	}
	
	public void OnClickScout()
	{
		// The buffs are checked in order: shield, then fog, then scout shield. Only the first
		// active one shows a warning, and accepting it continues to StartScout. With none active,
		// scouting starts without a warning.
		if (GameData.sGameData.GetBuff(Common.ABILITY_CODE.KINGDOM_SHIELD) > 0)
			Instance.AddConfirmPopUp(Localization.Get("285"), Localization.Get("2577"), new UIPopUpConfirm.OKCallback(StartScout));
		else if (GameData.sGameData.GetBuff(Common.ABILITY_CODE.KINGDOM_FOG) > 0)
			Instance.AddConfirmPopUp(Localization.Get("285"), Localization.Get("4854"), new UIPopUpConfirm.OKCallback(StartScout));
		else if (GameData.sGameData.GetBuff(Common.ABILITY_CODE.KINGDOM_SHIELD_SCOUT) > 0)
			Instance.AddConfirmPopUp(Localization.Get("285"), Localization.Get("3925"), new UIPopUpConfirm.OKCallback(StartScout));
		else
			StartScout();
	}
	
	/// <summary>
	/// The optional JSONArray parameter lets this method serve as an OKCallback, and its value is
	/// ignored. A second confirmation with the formatted number 1000 must be accepted before the
	/// request goes out.
	/// </summary>
	private void StartScout(JSONArray data = null)
	{
		AddConfirmPopUp(Localization.Get("596"), Common.ConvertLocal("601", new string[] { Common.ConvertCommaNumber(1000) }), new UIPopUpConfirm.OKCallback(OnClickConfirmScout));
	}
	
    public void OnClickConfirmScout(JSONArray data)
    {
    	// The request runs from the player's own tile (myFieldTile) to the selected tile
    	// (currentFieldTile). shogunID is sent as 0 and the target is identified by mCurrentUID.
    	JSONObject param = new JSONObject();
        param.Add("x1", GameData.sGameData.myFieldTile[1].Int);
        param.Add("y1", GameData.sGameData.myFieldTile[2].Int);
        param.Add("x2", GameData.sGameData.currentFieldTile[1].Int);
        param.Add("y2", GameData.sGameData.currentFieldTile[2].Int);
		param.Add("e2", GameData.sGameData.GetMyEmpireCode());

		JSONArray selHero = new JSONArray();

		param.Add("shogunID", 0);
		param.Add("toUID", mCurrentUID.ToString());
        
        Network.sNetwork.Send("scoutToTile", param, CallbackScoutToTile);
    }
    
    public void CallbackScoutToTile(JSONArray json)
    {
        // Result 0 shows nothing, 2 and 99 each show their own message, and any other code shows a
        // generic message.
        int result = (int)json[0].Number;
        switch (result)
        {
            case 0:
                break;
            case 2:
            	{
           			 //띄질 메세지 내용
            		 Instance.AddInfoPopUp(Localization.Get("3425"));
            	}
            	break;
            case 99:
            	{
           			 //띄질 메세지 내용
            		 Instance.AddInfoPopUp(Localization.Get("3916"));
            	}
            	break;
            default:
            	{
      				//띄질 메세지 내용
      				Instance.AddInfoPopUp(Localization.Get("2177"));
            	}
            	break;
        }

        // Runs for every result, so the popup state is reset whether or not the scout succeeded.
        PopUpManager.mPopUp = false;
        mPopupClosing = true;
    }

	public void OnClickViewOtherAlliance()
    {
    	AddPopUp(Common.UI_ID.PANEL_RALLY, string.Empty);
    }
    
    public void OnClickAttack()
    {
    	AddPopUp(Common.UI_ID.READY_TO_MARCH, 0.ToString());
    }

	/// <summary>
	/// Unmapped building codes leave id at GROUND and return null before any popup is touched. All
	/// four barrack kinds open the same BARRACK panel.
	/// </summary>
	public GameObject OpenPanel(Common.BUILDING_CODE buildingCode, JSONArray param = null)
	{
		int buildingPositionCode	= 0;
		
		Common.UI_ID id = Common.UI_ID.GROUND;
		
		switch (buildingCode)
		{
		case Common.BUILDING_CODE.CASTLE: 			id = Common.UI_ID.CASTLE;			break;
		case Common.BUILDING_CODE.ACADEMY:			id = Common.UI_ID.ACADEMY;			break;
		case Common.BUILDING_CODE.BANK:				id = Common.UI_ID.BANK;				break;
		case Common.BUILDING_CODE.STORAGE:			id = Common.UI_ID.STORAGE;			break;
		case Common.BUILDING_CODE.TREASURE_HOUSE:	id = Common.UI_ID.TREASURE;			break;
		case Common.BUILDING_CODE.WORKSHOP:			id = Common.UI_ID.FORGE;			break;
		case Common.BUILDING_CODE.BARRACK_INFANTRY:	id = Common.UI_ID.BARRACK;			break;
		case Common.BUILDING_CODE.BARRACK_ARCHERY:	id = Common.UI_ID.BARRACK;			break;
		case Common.BUILDING_CODE.BARRACK_CAVALRY:	id = Common.UI_ID.BARRACK;			break;
		case Common.BUILDING_CODE.BARRACK_ASSASSIN:	id = Common.UI_ID.BARRACK;			break;
		case Common.BUILDING_CODE.WATCHTOWER:		id = Common.UI_ID.WATCHTOWER;		break;
		case Common.BUILDING_CODE.MARKET:			id = Common.UI_ID.MARKET;			break;
		case Common.BUILDING_CODE.HALLOFWAR:		id = Common.UI_ID.HALLOFWAR;		break;
		case Common.BUILDING_CODE.ARMORY:			id = Common.UI_ID.ARMORY;			break;
		case Common.BUILDING_CODE.WALL:				id = Common.UI_ID.WALL;				break;
		}
		
		if (id == Common.UI_ID.GROUND)
			return null;
		
		// Open popups are cleared before the building lookup. A missing building below therefore
		// still returns null with the popups already closed.
		RemovePopUp();
		ClosePopUp();
		
		if (buildingCode != Common.BUILDING_CODE.NULL)
		{
			// The building's position code becomes GameData.mCurrentPositionCode, which the opened
			// panel can read along with mCurrentParam.
			KingdomGround kingdomGround = UIMgrKingdom.Instance.FindBuilding(buildingCode);
			if (null != kingdomGround)
			{
				buildingPositionCode = kingdomGround.PositionCode;
			}
			else
			{
				return null;
			}
		}
		
		mPanel = true;
		
		GameData.sGameData.mCurrentPositionCode = buildingPositionCode;
		GameData.sGameData.mCurrentParam = param;
		
		// mPanelsById keeps one instance per UI id, and mPanelList holds the hidden panels behind
		// the current one. A cached panel found in the hidden list is brought back and the current
		// panel is pushed behind it. A cached panel not in that list is left as it is.
		if (mPanelsById.ContainsKey(id) == true)
		{
			GameObject panel = mPanelsById[id];
			if (mPanelList.Contains(panel))
			{
				mPanelList.Remove(panel);
				if (mCurrentPanel != null)
				{
					mCurrentPanel.SetActive(false);
					mPanelList.Add(mCurrentPanel);
					mCurrentPanel = null;
				}
				mCurrentPanel = panel;
				mCurrentPanel.SetActive(true);
			}
		}
		else
		{
			// For an id with no cached panel, the visible panel is hidden and pushed onto
			// mPanelList, so mCurrentPanel is null and a new instance is built below.
			if (mCurrentPanel != null)
			{
				mCurrentPanel.SetActive(false);
				mPanelList.Add(mCurrentPanel);
				mCurrentPanel = null;
			}
		}
		
		panelTopBar.SetActive(true);
		panelTopMenu.SetActive(false);
		
		if (mCurrentPanel == null)
		{
			// The prefab is picked by the UI id's integer value as an index into uiObjects.
			// SetParent with false keeps its local layout under this object, and the instance is
			// cached under its id for reuse.
			mCurrentPanel = GameObject.Instantiate(KOSResources.sKOSResources.uiObjects[(int)id]);
			mCurrentPanel.transform.SetParent(gameObject.transform, false);
			mPanelsById.Add(id, mCurrentPanel);
		}
		
		// In the kingdom scene the kingdom button shows and the world map button hides. In any
		// other scene it is the reverse.
		if (mCurrentScene == CURRENT_SCENE.KINGDOM)
		{
			btnWorldmap.SetActive(false);
			btnKingdom.SetActive(true);
		}
		else
		{
			btnWorldmap.SetActive(true);
			btnKingdom.SetActive(false);
		}
		return mCurrentPanel;
	}

    /// <summary>
    /// Works like the building overload with a few differences. PROFILE hides the top bar sprite,
    /// building panels take their position code from the building, and PROFILE and SHOGUN load from
    /// fixed Resources paths. With isHide false, the previous panel is still pushed onto mPanelList
    /// but stays visible.
    /// </summary>
    public GameObject OpenPanel(Common.UI_ID id, int positionCode = 0, JSONArray param = null, bool isHide = true)
    {
		// 상단바를 숨길경우 sprite숨김
		if( id == Common.UI_ID.PROFILE ){
			// The top bar's "Sprite" child is looked up the first time and then kept in spriteObj.
			if(spriteObj == null){
				spriteObj = panelTopBar.transform.Find("Sprite").gameObject;
			}
			
			if(spriteObj)	spriteObj.SetActive(false);
		}
			
		int buildingCode = 0;
		switch (id)
		{
		case Common.UI_ID.CASTLE:			buildingCode = (int)Common.BUILDING_CODE.CASTLE; 			break;
		case Common.UI_ID.ACADEMY:			buildingCode = (int)Common.BUILDING_CODE.ACADEMY;			break;
		case Common.UI_ID.BANK:				buildingCode = (int)Common.BUILDING_CODE.BANK;				break;
		case Common.UI_ID.STORAGE:			buildingCode = (int)Common.BUILDING_CODE.STORAGE;			break;
		case Common.UI_ID.TREASURE:			buildingCode = (int)Common.BUILDING_CODE.TREASURE_HOUSE;	break;
		case Common.UI_ID.FORGE:			buildingCode = (int)Common.BUILDING_CODE.WORKSHOP;			break;
		case Common.UI_ID.WATCHTOWER:		buildingCode = (int)Common.BUILDING_CODE.WATCHTOWER;		break;
		case Common.UI_ID.MARKET:			buildingCode = (int)Common.BUILDING_CODE.MARKET;			break;
		case Common.UI_ID.HALLOFWAR:		buildingCode = (int)Common.BUILDING_CODE.HALLOFWAR;		break;
		case Common.UI_ID.ARMORY:			buildingCode = (int)Common.BUILDING_CODE.ARMORY;			break;
		case Common.UI_ID.WALL:				buildingCode = (int)Common.BUILDING_CODE.WALL;				break;
		case Common.UI_ID.PANEL_HOSPITAL:	buildingCode = (int)Common.BUILDING_CODE.HOSPITAL;				break;
		}
		
		// Unlike the building overload, a missing building returns null here before any popup is
		// closed.
		if (buildingCode != 0)
		{
			KingdomGround kingdomGround = UIMgrKingdom.Instance.FindBuilding((Common.BUILDING_CODE)buildingCode);
			if (null == kingdomGround)
			{
				return null;
			}
			positionCode = kingdomGround.PositionCode;
		}
		
		RemovePopUp();
		ClosePopUp();
		
		mPanel = true;
		
		GameData.sGameData.mCurrentPositionCode = positionCode;
		GameData.sGameData.mCurrentParam = param;
		
		if (mPanelsById.ContainsKey(id) == true)
		{
			GameObject panel = mPanelsById[id];
			if (mPanelList.Contains(panel))
			{
				mPanelList.Remove(panel);
				if (mCurrentPanel != null)
				{
					// With isHide false, the old panel remains active even though it is now
					// tracked as hidden in mPanelList.
					if(isHide)	mCurrentPanel.SetActive(false);
					mPanelList.Add(mCurrentPanel);
					mCurrentPanel = null;
				}
				mCurrentPanel = panel;
				mCurrentPanel.SetActive(true);
			}
		}
		else
		{
			if (mCurrentPanel != null)
			{
				if(isHide)	mCurrentPanel.SetActive(false);
				mPanelList.Add(mCurrentPanel);
				mCurrentPanel = null;
			}
		}
		
		panelTopBar.SetActive(true);
		panelTopMenu.SetActive(false);
		
		if (mCurrentPanel == null)
		{
			if( id == Common.UI_ID.PROFILE ) {
				mCurrentPanel = (GameObject)Instantiate(Resources.Load("Shogun/panelProfile"));
			} else if( id == Common.UI_ID.SHOGUN ) {
				mCurrentPanel = (GameObject)Instantiate(Resources.Load("Shogun/panelShogun"));
			} else {
				mCurrentPanel = GameObject.Instantiate(KOSResources.sKOSResources.uiObjects[(int)id]);
			}
			mCurrentPanel.transform.SetParent(gameObject.transform, false);
			mPanelsById.Add(id, mCurrentPanel);
		}
		
		if (mCurrentScene == CURRENT_SCENE.KINGDOM)
		{
			btnWorldmap.SetActive(false);
			btnKingdom.SetActive(true);
		}
		else
		{
			btnWorldmap.SetActive(true);
			btnKingdom.SetActive(false);
		}
		
		return mCurrentPanel;
    }
    
    private void CallbackChatSend(SocketIO.SocketIOEvent e)
    {
		string name = e.data.GetField("n").str; 
		string msg = e.data.GetField("c").str;
		int level = e.data.GetField("s").Int;
		string receiver = e.data.GetField("r").str;
		string targetName = string.Empty;
		int cmnd = e.data.GetField("ci").Int;
		// Without an "o" field, the target name falls back to the message text.
		if(e.data.GetField("o") == null)	targetName = msg;
		else		targetName = e.data.GetField("o").str;
		long kingdomID = e.data.GetField("i").Long;
		string allianceTag = string.Empty;
		if(e.data.GetField("l") != null){
			allianceTag = e.data.GetField("l").str;
		}
		
		Common.CHAT_TYPE chatType = CHAT_TYPE.OTHERS;
		// Messages whose kingdom ID matches the player's own are logged as MINE, and all others as
		// OTHERS.
		if (kingdomID == GameData.sGameData.GetMyKingdomID())
			chatType = CHAT_TYPE.MINE;
		
		long dbTimestamp =  GameData.sGameData.GetDBTimestamp();
		
		Debug.Log("ちゃっとじゅしん1：" + e);
		Debug.Log("ちゃっとじゅしん2：" + msg);
		
		string senderName = name;
        // A tag prefix ending in "]" is stripped before the block check, so "[ABC]Name" is checked
        // as "Name". A "]" at index 0 is not stripped, since IndexOf must be greater than 0.
        if (senderName.IndexOf("]") > 0)
        {
            senderName = senderName.Substring(senderName.IndexOf("]") + 1);
        }

        // Blocked senders are dropped before the message is logged, counted or shown.
        if (GameData.sGameData.IsBlockUser(senderName))
        {
            return;
        }

		Common.CHAT_LOG_DATA chatData = GameData.sGameData.AddChatLog(receiver, name, level, msg, chatType, allianceTag, targetName, kingdomID, dbTimestamp, cmnd);
		
		int newChat = 0;
		// Receivers starting with "c#" count as group chat (slot 3) and those starting with "p#"
		// as private chat (slot 2). Other receivers add to no unread counter.
		if (receiver.IndexOf("c#") == 0)
		{
			newChat = 3;
		}
		else if (receiver.IndexOf("p#") == 0)
		{
			newChat = 2;
		}
		
		if (newChat != 0)
		{
			// mNewChat may be null and then only its total is skipped. The per-room counters below
			// are still updated.
			if (GameData.sGameData.mNewChat != null)
				++GameData.sGameData.mNewChat[newChat].Int;
			if (newChat == 2)
			{
				// A room seen for the first time starts at 0 before the increment, so its first
				// message gives it a count of 1.
				if (!GameData.sGameData.mNewChatOfPrivateRooms.ContainsKey(receiver))
					GameData.sGameData.mNewChatOfPrivateRooms[receiver] = 0;
				++GameData.sGameData.mNewChatOfPrivateRooms[receiver];
			}
			else if (newChat == 3)
			{
				if (!GameData.sGameData.mNewChatOfGroupRooms.ContainsKey(receiver))
					GameData.sGameData.mNewChatOfGroupRooms[receiver] = 0;
				++GameData.sGameData.mNewChatOfGroupRooms[receiver];
			}
		}
		
		// The chat panel gets the message only if it is open, while the menu's own OnChat always
		// receives it.
		if (UIMgrChat.sInstance)
		{
			UIMgrChat.sInstance.UpdateBadgesState(true);
			
			UIMgrChat.sInstance.OnChat(chatData);	
		}
		
		OnChat(chatData);
    }
	
	/// <summary>
	/// A count of 0 hides the badge. A count above 99 shows "99+", so 150 shows "99+" and 5 shows
	/// "5".
	/// </summary>
	private void CallbackMailNew(SocketIO.SocketIOEvent e)
	{
        int num = e.data.GetField("data").Int;
        if (num == 0)
        {
            panelNewMail.SetActive(false);
        }
        else
        {
        	lblNewMail.text = num.ToString();
            if (num > 99)
            {
                lblNewMail.text = "99+";
            }
            else
            {
               	lblNewMail.text = num.ToString();
            }
            
            panelNewMail.SetActive(true);
        }
	}
	
	private void CallbackMailNewType(SocketIO.SocketIOEvent e)
	{
        JSONObject2 mailArr = e.data.GetField("data");
        int alarm = 0;
        if (e.data.GetField("n") != null)
        {
			alarm = e.data.GetField("n").Int;
		}
        // mNumMail is rebuilt as four zeros on every event, so the totals reflect only this
        // event's data and are not added to earlier values.
        GameData.sGameData.mNumMail = new JSONArray();
        GameData.sGameData.mNumMail.Add(0);
        GameData.sGameData.mNumMail.Add(0);
        GameData.sGameData.mNumMail.Add(0);
        GameData.sGameData.mNumMail.Add(0);

        if (mailArr.Count != 0)
        {
            for (int i = 0; i < mailArr.Count; ++i)
            {
                //맨 앞에 숫자는 타입, 뒤에 숫자는 개수.
                //0:일반, 1:국가, 99:시스템, 3:동맹

                JSONObject2 mail = mailArr[i];

                int type = mail[0].Int;
                int count = mail[1].Int;

                // Mail type 0 goes to slot 0, type 1 to slot 1, type 99 to slot 2 and type 3 to
                // slot 3, and any other type is ignored. For example, entries [0,2], [99,1], [0,3]
                // give [5,0,1,0].
                if (type == 0)
                {
                    GameData.sGameData.mNumMail[0] = GameData.sGameData.mNumMail[0].Int + count;
                }
                else if (type == 1)
                {
                    GameData.sGameData.mNumMail[1] = GameData.sGameData.mNumMail[1].Int + count;
                }
                else if (type == 99)
                {
                    GameData.sGameData.mNumMail[2] = GameData.sGameData.mNumMail[2].Int + count;
                }
                else if (type == 3)
                {
                    GameData.sGameData.mNumMail[3] = GameData.sGameData.mNumMail[3].Int + count;
                }
            }
        }
        
        // The sound plays only when the optional "n" field equals 1.
        if(alarm == 1){
			SoundManager.sInstance.Play(SoundManager.SFX.SYSTEM_MESSAGE, 0);        
        }
	}
	
	private void CallbackQuestClaim(SocketIO.SocketIOEvent e)
	{
		// Reward alarms are suppressed for the whole tutorial.
		if(UIMgrTutorial.sInstance && UIMgrTutorial.sInstance.isON)
			return;
		
		JSONObject2 reward = e.data.GetField("data");
		// Only the first reward entry is used, and its integers fill the placeholders of the
		// localized template in order.
		JSONObject2 rewardArr = reward[0];
        JSONArray ja = new JSONArray();
		for (int i = 0; i < rewardArr.Count; ++i)
		{
			ja.Add(rewardArr[i].Int);
		}
        ShowAlarm(Common.ConvertLocal("$$1054$$", ja));
	}

	private void CallbackShogunUpdateLevel(SocketIO.SocketIOEvent e)
	{
		JSONObject2 param = e.data.GetField("data");
		int level = param[0].Int;
		int exp = param[1].Int;
		int status = param[2].Int;
		int heroPoint = param[3].Int;

        SoundManager.sInstance.Play(SoundManager.SFX.SHOGUN_LEVELUP, 0.0f);

        labelLevel.text = level.ToString();

        int currRequireExp = ScriptManager.sInstance.GetShogunExp(level);
        int levelUpRequireExp = ScriptManager.sInstance.GetShogunExp(level + 1);
        // Experience is clamped to the next level's threshold, so the bar never goes past full.
        if (exp > levelUpRequireExp)
            exp = levelUpRequireExp;

        // Progress is measured within the current level. With thresholds of 100 and 300 and exp
        // 200, the bar reads 100/200 = 0.5. When both thresholds are equal, the bar is set to full
        // instead of dividing by zero.
        int difCurrentExp = exp - currRequireExp;
        int totalExp = levelUpRequireExp - currRequireExp;

        if(totalExp == 0) {
            sliderShogunExp.value = 1.0f;
        }
        else {
            sliderShogunExp.value = difCurrentExp / (float)totalExp;
        }

        // This comparison must run before UpdateShogunLevel, while GameData still holds the old
        // level. Otherwise the level-up popup would never show.
        if (GameData.sGameData.GetMyShogunLevel() < level)
        {
            requestPopupLevelup(Common.ConvertLocal("3188", new string[] { level.ToString() }), Instance.gameObject, null);
        }

        GameData.sGameData.UpdateShogunLevel(exp, level, status, heroPoint);
	}
	
	private void CallbackShogunUpdateExp(SocketIO.SocketIOEvent e)
	{
		JSONObject2 param = e.data.GetField("data");
		int level = param[0].Int;
		int exp = param[1].Int;

        // Uses the same clamp and progress math as the level update, but without the sound, label
        // change or popup.
        int currRequireExp = ScriptManager.sInstance.GetShogunExp(level);
        int levelUpRequireExp = ScriptManager.sInstance.GetShogunExp(level + 1);
        if (exp > levelUpRequireExp)
            exp = levelUpRequireExp;

        int difCurrentExp = exp - currRequireExp;
        int totalExp = levelUpRequireExp - currRequireExp;

        if(totalExp == 0) {
            sliderShogunExp.value = 1.0f;
        }
        else {
            sliderShogunExp.value = difCurrentExp / (float)totalExp;
        }

        GameData.sGameData.UpdateShogunExp(exp);
	}
	
	private void CallbackShogunUpdateStamina(SocketIO.SocketIOEvent e)
	{
		JSONObject2 param = e.data.GetField("data");
		int count = param[0].Int;
		int max = param[1].Int;
		long recoveryTime = param[2].Long;
	
        GameData.sGameData.UpdateShogunStamina(count, max, recoveryTime);
	}
	
	private System.Collections.IEnumerator CoroutineShowAlarm()
	{
		// Only one coroutine drains the queue at a time. A second start exits here, and the
		// running loop picks up the new entry.
		if (isCoroutineShowAlarm)
			yield break;
		panelAlarm.SetActive(true);
		isCoroutineShowAlarm = true;
		
		// Each alarm is shown for five seconds in arrival order. The count is checked again after
		// each wait, so an alarm added during the last wait is still shown before the panel hides.
		while (alarms.Count > 0)
		{
			UILabel lbl = lblAlarm.GetComponent<UILabel>();
			lbl.text = alarms[0];
			alarms.RemoveAt(0);
			yield return new WaitForSeconds(5.0f);
		}
		
		panelAlarm.SetActive(false);
		isCoroutineShowAlarm = false;
	}
	
	public void ShowAlarm(string txt)
	{
		// The text is queued first, then a drain is started. If a drain is already running, the
		// new coroutine exits at once.
		alarms.Add(txt);
		Debug.Log("Alarm = " + txt);
		StartCoroutine(CoroutineShowAlarm());
	}
}
