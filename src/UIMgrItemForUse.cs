/*
 * Shows a pop-up listing buyable consumables whose first ability matches one code, under a header
 * panel picked from its parameters: a running job's progress, a march, the teleport location, a
 * booster or VIP status. Start reads mParam as the ability code and mParam2 as the worker code,
 * shows one header panel, sets the middle panel's anchor, and asks the server for the consumable
 * inventory. The reply is stored, and one frame later MyUpdateItem rebuilds the rows in Content1
 * and keeps them in itemShopList. Each frame Update then advances the job bar, refreshes row
 * buttons for job acceleration, and closes once the job is gone.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Boomlagoon.JSON;

public class UIMgrItemForUse : UIPopUpRoot
{
	/// <summary>
	/// Set in Start and cleared in OnDestroy, so it refers to the open pop-up only while it exists.
	/// </summary>
	public static UIMgrItemForUse sInstance;

	public GameObject item_Info;
	public GameObject Content1;

	public int mAbilityCode;
	/// <summary>
	/// Zero when mParam2 is empty, -1 when it is "-1", otherwise the parsed worker; Update only
	/// tracks a job when this is above zero.
	/// </summary>
	public int mWorkerCode;

	public UILabel lblName;
	public UILabel lblJobName;
	public UIProgressBar bar;
	public UILabelSlider lblSlider;
	public UISprite iconJob;
	
	public GameObject panelJob;
	public GameObject panelTeleport;
	public GameObject panelVIP;
	public GameObject panelMarch;
	public GameObject panelMid;
	public GameObject panelQuest;
	public ControlItemBooster panelItemBooster;

	/// <summary>
	/// Stays null unless the worker branch of Start finds a job; both time properties then return
	/// 0.
	/// </summary>
	CommonData.JobInfo jobInfo = null;
	
	List<ControlItemitemShop> itemShopList = new List<ControlItemitemShop>();

	/// <summary>
	/// Finish time minus server time, clamped at 0: finish 1000 and now 940 gives 60, now 1010
	/// gives 0.
	/// </summary>
	long RemainTime
	{ get {
			long time = 0;
			if (jobInfo != null) {
				time = jobInfo.finishTimeStamp;
				time -= GameData.sGameData.GetDBTimestamp ();
				if (0 > time) time = 0;
			}
			return time;
	} }

	/// <summary>
	/// Also subtracts the VIP free time: finish 1000, free 300, now 600 gives 100; now 900 gives
	/// -200, clamped to 0.
	/// </summary>
	long RemainTimeAddFreeTime
	{ get {
			long time = 0;
			if (jobInfo != null) {
				time = jobInfo.finishTimeStamp;
				time -= GameData.sGameData.GetFreeTime ();
				time -= GameData.sGameData.GetDBTimestamp ();
				if (0 > time) time = 0;
			}
			return time;
	} }
	
	void Start()
	{
		sInstance = this;

		mAbilityCode = int.Parse(mParam);

		// An empty value and "-1" both mean no job, so only the ability-driven panels can appear.
		if (mParam2 == string.Empty || mParam2 == "-1")
		{
			if (mParam2 == string.Empty)
			{
				mWorkerCode = 0;
			} else {
				mWorkerCode = -1;
			}

			// All header panels are hidden first, so only the one the switch picks is shown; codes
			// not listed leave none shown.
			panelJob.SetActive(false);
			panelTeleport.SetActive(false);
			panelItemBooster.gameObject.SetActive(false);
			panelVIP.SetActive(false);
			panelMarch.SetActive(false);
			
			switch((Common.ABILITY_CODE)mAbilityCode) {
			case Common.ABILITY_CODE.TELEPORT_EXPERT:
				panelTeleport.SetActive(true);
				UILabel lblLocation = Common.FindChildObject( panelTeleport, "lblLocation").GetComponent<UILabel>();
				// Entries 1 and 2 of currentFieldTile are the tile coordinates passed to the
				// location text.
				lblLocation.text = Common.ConvertLocal("2176", new string[]{ Common.ConvertLocation(GameData.sGameData.GetMyEmpireCode(),GameData.sGameData.currentFieldTile[1].Int,GameData.sGameData.currentFieldTile[2].Int)});
				break;

			case Common.ABILITY_CODE.FOOD_PRODUCE:
			case Common.ABILITY_CODE.WATER_PRODUCE:
			case Common.ABILITY_CODE.WOOD_PRODUCE:
			case Common.ABILITY_CODE.STONE_PRODUCE:
			case Common.ABILITY_CODE.IRON_PRODUCE:
			case Common.ABILITY_CODE.SILVER_PRODUCE:
			case Common.ABILITY_CODE.COLLECT_RESOURCE_SPEED:
			case Common.ABILITY_CODE.TROOP_SPEED:
			case Common.ABILITY_CODE.KINGDOM_SHIELD:
			case Common.ABILITY_CODE.KINGDOM_FOG:
			case Common.ABILITY_CODE.KINGDOM_SHIELD_SCOUT:

			case Common.ABILITY_CODE.MAX_MARCH_TROOPS_RATE:
			case Common.ABILITY_CODE.TROOP_ATTACK_POWER:
			case Common.ABILITY_CODE.TROOP_DEFENCE_POWER:
			case Common.ABILITY_CODE.CONSUME_ALL:
			case Common.ABILITY_CODE.SUBDUE_ATTACK_POWER:
			case Common.ABILITY_CODE.SF_POWER:
			case Common.ABILITY_CODE.MARCH_TIME_REDUCE:
			case Common.ABILITY_CODE.HOSPITAL_CURE_SPEED:
				panelItemBooster.gameObject.SetActive(true);
				panelItemBooster.SetData(mAbilityCode);
				break;

			case Common.ABILITY_CODE.VIP_ACTIVE:
			case Common.ABILITY_CODE.ADD_VIP_POINT:
				panelVIP.SetActive(true);
				RefreshVIP();
				break;

			default:break;
			}
		}
		else
		{
			mWorkerCode = int.Parse(mParam2);
			panelJob.SetActive(false);
			panelTeleport.SetActive(false);
			panelVIP.SetActive(false);
			panelItemBooster.gameObject.SetActive(false);
			panelMarch.SetActive(false);
			
			jobInfo = KingdomManager.sInstance.GetJob(mWorkerCode);
			if (jobInfo != null)
			{
				// Worker codes from 5000 to 5999 are marches; the job value is parsed as the march
				// id, so 5003 shows the march panel rather than the job panel.
				if(jobInfo.workerCode >= 5000 && jobInfo.workerCode < 6000){
					long id = long.Parse(""+jobInfo.value);
					CommonData.MarchInfo mi = UIMgrMenu.Instance.GetMarchInfo(id);
					if(mi != null){
						panelMarch.GetComponent<ControlItemMarchList>().SetData(mi);
					}
					panelMarch.SetActive(true);
				}
				else{
					iconJob.spriteName = "icon_work_"+jobInfo.workerCode;

					// HOSPITAL
					if (mWorkerCode == (int)Common.BUILDING_CODE.HOSPITAL)
					{
						iconJob.atlas = KOSResources.sKOSResources.GetAtlas(KOSResources.UI_ATLAS.AT_COMPACT_UI_3);
						iconJob.spriteName = "hospital_icon_normal";
					}

					lblJobName.text = Common.ConvertTaskToString(mWorkerCode, jobInfo.jobCode, jobInfo.value);
					
					// finishTime lets the slider label count down by itself; Update keeps it and
					// the bar current.
					lblSlider.maxValue = (int)jobInfo.totalTime;
					lblSlider.type = 3;
					lblSlider.forceUpdateEveryFrame = true;
					lblSlider.finishTime = jobInfo.finishTimeStamp;
					panelJob.SetActive(true);
				}
			}else{
				Debug.Log("Jobが存在しない mWorkerCode="+mWorkerCode);
			}
		}

		// The list's top anchor depends on the header height: -280 for the job, teleport, booster
		// or VIP panels, -380 for a march, and -80 with no header.
		if ( panelJob.activeSelf || panelTeleport.activeSelf || panelItemBooster.gameObject.activeSelf || panelVIP.activeSelf)
		{
			panelMid.GetComponent<UIWidget>().topAnchor.absolute = -280;
		}
		else if( panelMarch.activeSelf)
		{
			panelMid.GetComponent<UIWidget>().topAnchor.absolute = -380;
		}
		else
		{
			GameObject panelItems = Common.FindChildObject(Content1,new string[]{"panelItems","Grid"});
			// With no header the grid moves up to y = 1000 - 310 = 690.
			panelItems.transform.localPosition = new Vector3(panelItems.transform.localPosition.x,1000-310,panelItems.transform.localPosition.z);
			panelMid.GetComponent<UIWidget>().topAnchor.absolute = -80;
		}

		// The inventory request runs whatever branch was taken; the item rows only appear after it
		// answers.
		RequestMyItem ();
	}

	/// <summary>
	/// Looks up its child widgets by name on each call, so it can run again whenever VIP data
	/// changes.
	/// </summary>
	public void RefreshVIP()
	{
		UILabel lblName = Common.FindChildObject( panelVIP, "lblName").GetComponent<UILabel>();
		UILabel lblVIP  = Common.FindChildObject( panelVIP, new string[]{"iconVIP","Label"}).GetComponent<UILabel>();
		UIProgressBar bar = Common.FindChildObject( panelVIP, "slider").GetComponent<UIProgressBar>();
		UILabelSlider lblSlider = Common.FindChildObject( panelVIP, new string[]{"slider","lblXP"}).GetComponent<UILabelSlider>();
		UIProgressBar barIcon = Common.FindChildObject( panelVIP, "iconVIP").GetComponent<UIProgressBar>();

		int vipLv = GameData.sGameData.GetMyVIPLevel();
		long vipExp = GameData.sGameData.GetMyVIPExp();
		bool vipActive = GameData.sGameData.IsVIPActive(); 

		// GUI
		if(vipActive){
			lblName.text = "VIP "+vipLv+"[f0ff00]("+Localization.Get("3704")+" - "+Localization.Get("2059")+" "+Common.ConvertSecToTimeString(GameData.sGameData.GetVIPTime(),Common.CONVERT_SEC_TYPE.TYPE1)+")[-]";
		}else{
			lblName.text = "VIP "+vipLv+"("+Localization.Get("2064")+")";
		}
		lblVIP.text = ""+vipLv;


		// Slider
		JSONObject nextVipData = ScriptManager.sInstance.GetVIP(vipLv+1);
		// max
		if( nextVipData == null){
			bar.value = 1f;
			barIcon.value = 1f;
			lblSlider.maxValue = (int)vipExp;
			lblSlider.ChangeValue(bar);
		}else{
			JSONObject vipData = ScriptManager.sInstance.GetVIP(vipLv);
			// Progress is measured within the current level from the "215" field: levels at 1000
			// and 3000 with 1500 experience give 500 / 2000 = 0.25.
			long reqVIPExp = nextVipData["215"].Long - vipData["215"].Long;
			long nowVIPExp = vipExp - vipData["215"].Long;
			bar.value = (float)nowVIPExp / (float)reqVIPExp;
			barIcon.value = (float)nowVIPExp / (float)reqVIPExp;
			lblSlider.maxValue = (int)reqVIPExp;
			lblSlider.ChangeValue(bar);
		}
	}

	void OnDestroy()
	{
		sInstance = null;
	}

	// Update is called once per frame
	void Update()
	{
		// Only a real worker with its job panel showing is tracked; march and ability-only views
		// skip this.
		if (mWorkerCode > 0 && panelJob.activeSelf)
		{
			if (jobInfo != null)
			{
				lblSlider.finishTime = jobInfo.finishTimeStamp;
				// Bar fills as time runs out: total 600 with 150 left gives 0.75.
				bar.value = 1.0f - ( RemainTime / (float)jobInfo.totalTime);

				// Only the job-acceleration item needs button states tied to the time that remains
				// after the free time.
				if (mAbilityCode == (int)Common.CONSUMABLE.ACCELERATER_JOB_10)
				{
					ItemShopButtonUpdate(GameData.sGameData.IsVIPActive(), RemainTimeAddFreeTime);
				}

				// When the timer reaches zero the job is fetched again; if it is gone, jobInfo
				// becomes null and the next frame closes the pop-up.
				if (RemainTime <= 0)
				{
					jobInfo = KingdomManager.sInstance.GetJob(mWorkerCode);
				}
			}
			else
			{
				OnClose ();
			}
		}
	}

	void ItemShopButtonUpdate(bool isVipActive, long remain)
	{
		for (int i = 0; i < itemShopList.Count; i++)
		{
			ControlItemitemShop item = itemShopList[i];
			// The VIP free row manages its own state from the VIP flag and the remaining time.
			if (item.isVipFreeTime)
			{
				item.UIUpdateVipFree(isVipActive, remain);
			}
			else
			{
				// While VIP is active, ordinary items are disabled once the remaining time fits
				// within the free time (remain is 0).
				if (isVipActive)
				{
					if (0 >= remain) item.ctrlResourceItem.BtnDisabled();
					else item.ctrlResourceItem.BtnEnabled();
				}
				else
				{
					item.ctrlResourceItem.BtnEnabled();
				}
			}
		}
	}

	
	// インベントリー入手
	public void RequestMyItem()
	{
		JSONObject package = new JSONObject ();
		// 以下、必要なパラメータを引数に応じて追加
		package.Add("invenCode", (int)Common.INVEN_CODE.consumable);
		
		// The answer arrives in CallbackGetInventory.
		Network.sNetwork.Send("getInventory",package,CallbackGetInventory,null,true);
	}

	/// <summary>
	/// Waits one frame before rebuilding; MyUpdateItem does not use its argument, so null is
	/// passed.
	/// </summary>
	IEnumerator RoutineRequestMyItem()
	{
		yield return null;
		
		MyUpdateItem(null);
	}

	public void MyUpdateItem(JSONArray json)
	{
		// Both the tracked rows and the grid children are cleared, so repeated rebuilds don't
		// duplicate rows.
		itemShopList.Clear();
		Common.DeleteGridChild(Content1);

		// VIP
		if( GameData.sGameData.IsVIPActive() && mAbilityCode == (int)Common.CONSUMABLE.ACCELERATER_JOB_10){
			GameObject item = GameObject.Instantiate(item_Info);
			item.GetComponent<UIWidget>().leftAnchor.target = this.gameObject.transform;
			item.GetComponent<UIWidget>().rightAnchor.target = this.gameObject.transform;
			item.GetComponent<UIWidget>().leftAnchor.absolute = 20;
			item.GetComponent<UIWidget>().rightAnchor.absolute = -20;
			
			ControlItemitemShop vipFreeRow = item.GetComponent<ControlItemitemShop>();
			vipFreeRow.SetVipFree(mWorkerCode,GameData.sGameData.IsVIPActive(),RemainTimeAddFreeTime);
			Common.AddGridChild(Content1, item);
			itemShopList.Add(vipFreeRow);
		}
		JSONObject itemJson = ScriptManager.sInstance.GetItems();

		// Keeps items whose first ability is this code, whose category is not zero and whose IsBuy
		// flag is 1; each key is the item code.
		IEnumerable<KeyValuePair<string, JSONValue>> listedItems = itemJson.Where(item => item.Value.Obj["Ability_1"].Int == mAbilityCode && item.Value.Obj["Category"].Int != 0 && item.Value.Obj["IsBuy"].Int == 1);
		IEnumerator<KeyValuePair<string, JSONValue>> listedItemsEnum = listedItems.GetEnumerator();
		bool isTut = false;
		while (listedItemsEnum.MoveNext())
		{
			KeyValuePair<string, JSONValue> target = listedItemsEnum.Current;
			int code = int.Parse(target.Key);
			Debug.Log("code="+code);
			
			GameObject parentPanel = null;
			
			parentPanel = Content1;
			
			int numOwned = GameData.sGameData.GetNumConsumables(code);
			
			GameObject item = GameObject.Instantiate(item_Info);
			item.GetComponent<UIWidget>().leftAnchor.target = this.gameObject.transform;
			item.GetComponent<UIWidget>().rightAnchor.target = this.gameObject.transform;
			item.GetComponent<UIWidget>().leftAnchor.absolute = 20;
			item.GetComponent<UIWidget>().rightAnchor.absolute = -20;

			ControlItemitemShop itemShop = item.GetComponent<ControlItemitemShop>();
			itemShopList.Add(itemShop);
			
			// No worker (0) uses mode 4, and -1 uses mode 1 with worker 0; a real worker uses mode
			// 1 with its own code.
			if (
				mWorkerCode == 0){
				itemShop.SetItem(code,4,numOwned,mWorkerCode,mParam3);
			}else if(mWorkerCode == -1){
				itemShop.SetItem(code,1,numOwned,0,mParam3);
			}else{
				itemShop.SetItem(code,1,numOwned,mWorkerCode,mParam3);
			}

			// ExTutorial
			if ( !isTut && code == 10101016) {
				GameObject btnUse = Common.FindTransform(item.transform, new string[]{"panelResource","btnUse"}).gameObject;
				if ( btnUse != null ) btnUse.AddComponent<UIMgrTutorialChange>();

				// 先頭だけ
				isTut = true;
			}
			
			Common.AddGridChild(parentPanel,item);
		}

		// Turning the grid back on lets it lay out the rows just added.
		AllUpdate();
	}

	void AllUpdate()
	{
		UIGrid panelItems = Common.FindChildObject(Content1,new string[]{"panelItems","Grid"}).GetComponent<UIGrid>();
		panelItems.enabled = true;
	}

	// 入手完了
	public void CallbackGetInventory(JSONArray json)
	{
		// Element 0 is the status and 0 means success; on any other status nothing is rebuilt and
		// the list stays empty.
		int ret = json[0].Int;

		if (ret == 0)
		{
			JSONArray result = json [1].Array;

			// The result is stored in the consumable slot before the rebuild, which reads owned
			// counts through GetNumConsumables.
			GameData.sGameData.mMyInventory [(int)Common.INVEN_CODE.consumable] = result;
			StartCoroutine(RoutineRequestMyItem());
		}
	}
}
