/*
 * Popup for a sanctuary tile on the map. Update rebuilds the whole view every frame from mParam3:
 * element 1 is the tile's point array, element 2 the event list and element 3 a due time. It finds
 * the first sanctuary event. If that event is in progress with time left, it shows the in-event
 * panel; otherwise it shows the no-event panel. It shows reward boosters and picks buttons by
 * whether the player or their alliance rules the tile. The attack handlers refuse while a
 * sanctuary march is already out, open the march popups, and close this one.
 */
using UnityEngine;
using System.Collections.Generic;
using Boomlagoon.JSON;

public class UIPopUpSanctuary : UIPopUpRoot
{
	public UIButton btnRallyAttack;
	public UIButton btnAttack;
	public UIButton btnScout;
	public UIButton btnSupport;
	public UIButton btnEnter;

	public UILabel lblTitle;
	public UILabel lblState;
	public UILabel lblLocation;
	public UILabel lblRuler;
	public UILabel lblRuleTime;

	public GameObject[] goReward;

	public GameObject panelInEvent;
	public GameObject panelNoEvent;

	/// <summary>
	/// Captured once, so elapsed grows from the moment the popup opened.
	/// </summary>
	long mStartTime;

	// Use this for initialization
	void Start ()
	{
		mStartTime = GameData.sGameData.GetDBTimestamp();
	}
	
	// Update is called once per frame
	void Update ()
	{
		// The point array holds, by index: 0 tile type, 1 level, 2 empire, 3 x, 4 y, 5 state, 6
		// alliance, 7 ruler, 9 target, 10 ruler name and 12 alliance tag.
		JSONArray point = mParam3 [1].Array;
		long dueTime = mParam3 [3].Long;

		int tile_type = point [0].Int;
		int level = point [1].Int;
		int empire = point [2].Int;
		int x = point [3].Int;
		int y = point [4].Int;
		int state = point[5].Int;
		long allianceID = point[6].Long;
		long rulerUID = point[7].Long;
		long targetUID = point[9].Long;
		string rulerName = point[10].Str;
		string allianceTag = point[12].Str;

		long elapsed = GameData.sGameData.GetDBTimestamp() - mStartTime;    
		bool enable = false;

		UIMgrMenu.Instance.mCurrentUID = targetUID;

        // Tile types other than the three sanctuaries leave the title unchanged.
        switch ((Common.TILE_TYPE)tile_type)
        {
            case Common.TILE_TYPE.sanctuary_1:
                lblTitle.text = Localization.Get("1904");
                break;

            case Common.TILE_TYPE.sanctuary_2:
                lblTitle.text = Localization.Get("1905");
                break;

            case Common.TILE_TYPE.sanctuary_3:
                lblTitle.text = Localization.Get("1906");
                break;
        }

		GameObject currentEvent = panelNoEvent;
		JSONArray events = mParam3 [2].Array;

		long eventTimeLeft = 0;

		// Only the first sanctuary-type event is used; the break below leaves the loop after it
		// whatever its state.
		for (int i = 0; i < events.Length; i++) {

			JSONArray eventRow = events[i].Array;
			if(eventRow[1].Int == (int)Common.EVENT_TYPE.SANCTUARY)
			{
				if(eventRow[2].Int == (int)Common.EVENT_STATE.PROGRESS)
				{
					long eventDueTime = eventRow[4].Long;
					eventTimeLeft = eventDueTime - GameData.sGameData.GetDBTimestamp();
					// An in-progress event whose due time has passed keeps the no-event panel and
					// the action buttons disabled.
					if(eventTimeLeft > 0)
					{
						enable = true;
						currentEvent = panelInEvent;
					}

					JSONArray wishReward = eventRow[7].Array;

					if(wishReward !=null && wishReward.Length == 3)
					{
						// One reward list per sanctuary tier, chosen by the last digit of the tile
						// type minus 1; a type ending in 2 reads index 1.
						JSONArray listReward = wishReward[tile_type%10-1].Array;
						for(int j=0;j<3;j++){

							// Shows up to three rewards and hides any slot the list does not fill.
							if(listReward.Length <= j)
							{
								goReward[j].SetActive(false);
							}
							else
							{
								goReward[j].SetActive(true);

								UILabel lblName = Common.FindChildObject(goReward[j],"lblName").GetComponent<UILabel>();
								UILabel lblValue = Common.FindChildObject(goReward[j],"lblValue").GetComponent<UILabel>();
							
								Common.ABILITY_CODE boosterCode = Common.ABILITY_CODE.TROOP_HP_1;
								JSONArray reward = listReward[j].Array;
								int type = reward[0].Int;
								// The tens digit picks a tier from 1 to 4 and the units digit the
								// stat: 1 HP, 2 attack, 3 defence. Any other code falls back to
								// TROOP_HP_1.
								switch(type){
								case 11: boosterCode = Common.ABILITY_CODE.TROOP_HP_1; break;
								case 12: boosterCode = Common.ABILITY_CODE.TROOP_ATTACK_POWER_1; break;
								case 13: boosterCode = Common.ABILITY_CODE.TROOP_DEFENCE_POWER_1; break;
								
								case 21: boosterCode = Common.ABILITY_CODE.TROOP_HP_2; break;
								case 22: boosterCode = Common.ABILITY_CODE.TROOP_ATTACK_POWER_2; break;
								case 23: boosterCode = Common.ABILITY_CODE.TROOP_DEFENCE_POWER_2; break;
								
								case 31: boosterCode = Common.ABILITY_CODE.TROOP_HP_3; break;
								case 32: boosterCode = Common.ABILITY_CODE.TROOP_ATTACK_POWER_3; break;
								case 33: boosterCode = Common.ABILITY_CODE.TROOP_DEFENCE_POWER_3; break;
								
								case 41: boosterCode = Common.ABILITY_CODE.TROOP_HP_4; break;
								case 42: boosterCode = Common.ABILITY_CODE.TROOP_ATTACK_POWER_4; break;
								case 43: boosterCode = Common.ABILITY_CODE.TROOP_DEFENCE_POWER_4; break;
								}
							
								JSONObject ability = ScriptManager.sInstance.GetAbility((int)boosterCode);
								lblName.text = Localization.Get(ability["Name_code"].Str);
								lblValue.text = "+ "+reward[1].Int + "%";
							}
						}
					}
				}
				break;
			}
		}

		// These labels are looked up again in whichever panel is active, replacing the assigned
		// fields each frame. lblRuleTime is only looked up in the in-event branch.
		lblState = Common.FindChildObject (currentEvent, "subBarLabel").GetComponent<UILabel> ();
		lblLocation = Common.FindChildObject (currentEvent, "lblLocation").GetComponent<UILabel> ();
		lblRuler = Common.FindChildObject (currentEvent, "lblRuler").GetComponent<UILabel>();

		if(currentEvent == panelInEvent)
		{
			panelInEvent.SetActive(true);
			panelNoEvent.SetActive(false);

			lblRuleTime = Common.FindChildObject (currentEvent, "lblRuleTime").GetComponent<UILabel> ();

			lblState.text = Localization.Get("2059") + " " + Common.ConvertSecToTimeString(eventTimeLeft,Common.CONVERT_SEC_TYPE.TYPE1);
			lblState.color = new Color32(255,255,255,255);
		}
		else
		{
			panelInEvent.SetActive(false);
			panelNoEvent.SetActive(true);

			lblState.text = Localization.Get("2500");
			lblState.color = new Color32(250,29,0,255);
		}
		
		UIWidget widget = Common.FindChildObject(this.gameObject,"bgFrame","bg").GetComponent<UIWidget>();
		
		// If the player rules the tile or it belongs to their alliance, only Support is shown,
		// enabled just during an event, and the background is shortened. Otherwise attack, rally
		// and scout are shown, each enabled just during an event.
		if (rulerUID == GameData.sGameData.GetMyUID ()
		    || (allianceID != 0 && allianceID == GameData.sGameData.GetMyAllianceID())) // 본인 동맹지
		{
			widget.bottomAnchor.absolute = 710;
			
			btnRallyAttack.gameObject.SetActive(false);
			btnAttack.gameObject.SetActive(false);
			btnScout.gameObject.SetActive(false);
			btnSupport.gameObject.SetActive(true);
			btnSupport.isEnabled = enable;
			btnEnter.GetComponent<UIWidget>().topAnchor.absolute = -50;
			btnEnter.GetComponent<UIWidget>().bottomAnchor.absolute = -44;
			
			btnSupport.GetComponent<UIWidget>().topAnchor.absolute = -50;
			btnSupport.GetComponent<UIWidget>().bottomAnchor.absolute = -44;
		}
		else
		{
			widget.bottomAnchor.absolute = 600;
			
			btnRallyAttack.gameObject.SetActive(true);
			btnAttack.gameObject.SetActive(true);
			btnAttack.isEnabled = enable;
			btnRallyAttack.isEnabled = enable;
			btnScout.gameObject.SetActive(true);
			btnScout.isEnabled = enable;
			btnSupport.gameObject.SetActive(false);
		}
		
		lblLocation.text = Common.ConvertLocation (empire, x, y);
		
		// With no ruler the label shows the unowned text in red; the player's own rule is green
		// and anyone else's is white. The rule time shown is dueTime plus the seconds since
		// opening.
		if(rulerUID == 0)
		{
			lblRuler.text = Localization.Get("2734");
			lblRuler.color =new  Color32(250,29,0,255);

			if(lblRuleTime!=null)
				lblRuleTime.text = string.Empty;
		}
		else if(rulerUID == GameData.sGameData.GetMyUID())
		{
			lblRuler.text = "[ "+ allianceTag +" ]" + rulerName;
			lblRuler.color =new  Color32(0,230,49,255);

			if(lblRuleTime!=null)
				lblRuleTime.text =  Common.ConvertSecToTimeString(elapsed + dueTime, Common.CONVERT_SEC_TYPE.TYPE1);
		}
		else
		{
			lblRuler.text = "[ "+ allianceTag +" ]" + rulerName;
			lblRuler.color =new  Color32(255,255,255,255);

			if(lblRuleTime!=null)
				lblRuleTime.text = Common.ConvertSecToTimeString(elapsed + dueTime, Common.CONVERT_SEC_TYPE.TYPE1);
		}
		
		

		// Runs after the enabling above, so without a Hall of War the rally button stays disabled
		// even during an event.
		if(GameData.sGameData.GetBuildingLevel(Common.BUILDING_CODE.HALLOFWAR) == 0 && btnRallyAttack != null)
			btnRallyAttack.GetComponent<UIButton>().isEnabled = false;
		
	
		// The icon sprite is named from the raw tile type.
		UISprite sprIcon = Common.FindChildObject (currentEvent, "frame","icon").GetComponent<UISprite>();
		sprIcon.spriteName = "icon_" + tile_type;
	}

	public void OnClickAddFavorite()
	{
		OnClose ();
		UIMgrMenu.Instance.OnClickAddFavorite ();
	}

	public void OnClickEnter(){

		// Reads the tile type from element 0 of mParam3 itself and passes the whole array to the
		// sanctuary panel.
		JSONArray point = mParam3;
		int tile_type = point [0].Int;
		UIMgrMenu.Instance.OpenPanel(Common.UI_ID.PANEL_SANCTUARY,tile_type,point,true);
		OnClose ();
	}

	public void OnClickScout()
	{
		UIMgrMenu.Instance.OnClickScout ();
		OnClose ();
	}
	
	/// <summary>
	/// Refuses if any of the player's attack or rally marches targets any sanctuary tile. Otherwise
	/// it opens the rally popup with the whole mParam3.
	/// </summary>
	public void OnClickRallyAttack()
	{
		// 사원은 중복행군이 되면 안된다.
		List<CommonData.MarchInfo> list = UIMgrMenu.Instance.mMyMarchList;

		for (int i = 0; i < list.Count; i++) {
			CommonData.MarchInfo info = list[i];
			if(info.mMarchType == Common.MARCH_TYPE.MARCH_TYPE_ATTACK
			   || info.mMarchType == Common.MARCH_TYPE.MARCH_TYPE_RALLY)
			{
				if(info.mTileType == Common.TILE_TYPE.sanctuary_1
				   || info.mTileType == Common.TILE_TYPE.sanctuary_2
				   || info.mTileType == Common.TILE_TYPE.sanctuary_3)
				{
					UIMgrMenu.Instance.AddInfoPopUp (Localization.Get("3011"),string.Empty, null);
					return;
				}
			}		
		}

		UIMgrMenu.Instance.AddPopUp (Common.UI_ID.PANEL_RALLY, string.Empty, string.Empty, mParam3,null);
		OnClose ();
	}

	/// <summary>
	/// Applies the same one-march rule, then opens a join-attack march for a ruled tile or an
	/// occupy march for an empty one. The mode is passed as a numeric string.
	/// </summary>
	public void OnClickAttack()
	{
		// 사원은 중복행군이 되면 안된다.
		List<CommonData.MarchInfo> list = UIMgrMenu.Instance.mMyMarchList;
		
		for (int i = 0; i < list.Count; i++) {
			CommonData.MarchInfo info = list[i];
			if(info.mMarchType == Common.MARCH_TYPE.MARCH_TYPE_ATTACK
			   || info.mMarchType == Common.MARCH_TYPE.MARCH_TYPE_RALLY)
			{
				if(info.mTileType == Common.TILE_TYPE.sanctuary_1
				   || info.mTileType == Common.TILE_TYPE.sanctuary_2
				   || info.mTileType == Common.TILE_TYPE.sanctuary_3)
				{
					UIMgrMenu.Instance.AddInfoPopUp (Localization.Get("3011"),string.Empty, null);
					return;
				}
			}		
		}

		JSONArray point = mParam3 [1].Array;
		long rulerUID = point[7].Long;

		if(rulerUID != 0)
		{
			UIMgrMenu.Instance.AddPopUp (Common.UI_ID.READY_TO_MARCH, ((int)Common.MARCH_MODE.MARCH_MODE_JOIN_ATTACK)+string.Empty, string.Empty, point,null);
		}
		else
		{
	        UIMgrMenu.Instance.AddPopUp (Common.UI_ID.READY_TO_MARCH, ((int)Common.MARCH_MODE.MARCH_MODE_OCCUPY)+string.Empty, string.Empty, point,null);
		}
		
		OnClose ();
	}

	/// <summary>
	/// Opens a reserve-mode march to the tile; OnClickSupport is only reachable through the button
	/// shown when the player or their alliance rules it.
	/// </summary>
	public void OnClickSupport()
	{
		JSONArray point = mParam3 [1].Array;
		UIMgrMenu.Instance.AddPopUp (Common.UI_ID.READY_TO_MARCH, ((int)Common.MARCH_MODE.MARCH_MODE_RESERVE)+string.Empty,string.Empty,point,null);
		OnClose ();
	}
}
