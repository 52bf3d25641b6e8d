/*
 * Runs a forge building screen built on NGUI: it crafts equipment chosen by series and slot,
 * composes and disassembles materials and orbs, and trades in weekly event items. Awake registers
 * the inventory grids and a socket listener. After that, Update polls the equipment craft job
 * every frame to draw its progress and to ask once for a finished craft. Inventory panels are
 * filled by RefreshInventory, which merges stacked rows into mItems; item clicks, compose requests
 * and dialogs then look items up there by ID. Server requests go through Network.sNetwork.Send,
 * and their callbacks open result popups and refresh the current inventory. The refreshGrid flag
 * gates the refresh that socket pushes trigger.
 */
#define ENABLE_LOG
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Boomlagoon.JSON;
using SocketIO;

public class UIMgrForge : UIMgrBuildingRoot
{
	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so it is null whenever no forge screen exists.
	/// </summary>
	public static UIMgrForge Instance;
	public const int WEATHERED_CODE = 10101300;

	public GameObject panelMain = null;

	public GameObject panelEquipmentSeries = null;
	public GameObject panelEquipmentCategory = null;
	public GameObject panelComposeDialog = null;
	public GameObject panelEventDialog = null;
	public GameObject panelEquipmentCraft = null;
	public GameObject panelMid4_1 = null;
	public GameObject panelMid4_2 = null;
	public GameObject panelMid = null;
	public GameObject panelCraftResult = null;
	public GameObject panelEquipmentList = null;
	public GameObject panelTradeResult = null;

	/// <summary>
	/// Order matters: index 0 is the material inventory, 1 the orb inventory and 2 the event
	/// inventory, as the properties below and menu buttons btn3 to btn5 assume. Awake reads all
	/// three grids, so at least three entries are needed.
	/// </summary>
	public Inventory[] inventories;

	/// <summary>
	/// Filled by the "getCurrentWeeklyEvent" reply. RefreshInventory reads its index 2 as the key
	/// of the event material. mEventCraftData is filled by "getEventCraftList" before
	/// GoToCraftPanel(true) walks it.
	/// </summary>
	private JSONArray mEventData;
	private JSONArray mEventCraftData;
	/// <summary>
	/// Holds whichever inventory last went through RefreshInventory: first the raw GameData array,
	/// then the merged list. GetItemJsonArray and OpenComposeMenuDialog search it, so lookups see
	/// the last refreshed inventory, which may not be the one on screen.
	/// </summary>
	public JSONArray mItems;
	/// <summary>
	/// A row of mItems laid out as [id, code, amount, flag, grade], the layout RefreshInventory
	/// builds.
	/// </summary>
	public JSONArray mSelectedItem;

	// Widgets
	public GameObject panelEquipprefab = null;
	public UIGrid equipmentScrollGrid;
	public GameObject[] equipmentGradeButtons;
	public Transform equipmentGradeHighlight;

	/// <summary>
	/// Serializable so that each entry can be filled in the Unity inspector.
	/// </summary>
	[Serializable]
	public class Inventory
	{
		public Common.INVEN_CODE type;
		public GameObject panel;
		public GameObject gridObj;
	}

	private readonly Color outdatedEventColor = new Color32(195, 29, 0, 255);
	/// <summary>
	/// Compared as text with the equipment table's "Series" field. Normal crafts use keys from the
	/// series list; event crafts use the event key written as a string.
	/// </summary>
	private string mSelectSeriesCode = "1";
	/// <summary>
	/// The slot filter for the forge list. EVENT turns the part filter off in OnClickForgeList.
	/// </summary>
	private Common.EQUIP_SLOT mSelectPart = Common.EQUIP_SLOT.NONE;

	private UIForgeComposeDialog composeDialog = null;
	private UIForgeEventDialog eventDialog = null;
	/// <summary>
	/// False while the object is disabled or an all-compose request is pending, so socket pushes
	/// don't rebuild the grid at those times.
	/// </summary>
	bool refreshGrid = true;
	/// <summary>
	/// Zero until a collect request is sent. Update compares the job's finish time with it, which
	/// keeps it from sending getCraftEquipment every frame.
	/// </summary>
	long mCollectAsked;	// the finish time of the craft whose collect was last asked for

	public Inventory materialInventory { get { return inventories[0]; } }
	public Inventory orbInventory { get { return inventories[1]; } }
	public Inventory eventInventory { get { return inventories[2]; } }
	public GameObject panelMatCompose { get { return materialInventory.panel; } }
	public GameObject panelOrbCompose { get { return orbInventory.panel; } }
	public GameObject panelEventItem { get { return eventInventory.panel; } }

	void Awake()
	{
		InitRoot (false);
		Instance = this;

		ChangePanel (panelMain, true);

		// Registers CreateInvenSlotRow as the row factory for all three inventory grids;
		// RefreshInventory later adds cell data to these same grid objects.
		Common.InitReuseGridData (CreateInvenSlotRow, new GameObject[] {
			inventories [0].gridObj, inventories [1].gridObj, inventories [2].gridObj
		});

		// Removed in OnDestroy with the same delegate, so each live screen has exactly one
		// listener.
		Network.sNetwork.mSocket.On ("kingdom.update.item", CallbackKingdomUpdateItem);

		// Check craft job
		CommonData.JobInfo job = KingdomManager.sInstance.GetJob ((int)Const.WORKER_CODE.CRAFT_EQUIPMENT);
		if (job != null) {
			// A craft that is already finished when the screen opens is collected at once.
			// Recording its finish time first keeps RefreshCurrentCraft from asking again on the
			// first Update.
			if (job.finishTimeStamp <= GameData.sGameData.GetDBTimestamp ()) {
				JSONObject obj = new JSONObject ();
				mCollectAsked = job.finishTimeStamp;
				Network.sNetwork.Send ("getCraftEquipment", obj, CallbackGetCraftEquipment, this.gameObject);
			}
		}

		// While the building is still being built, the detail menu stays hidden; BuildingComplete
		// shows it again.
		if (isBuilding ()) {
			Common.FindChildObject (panelMain, "panelDetail").SetActive (false);
		}

		DisableEventsIfRelease ();
	}

	/// <summary>
	/// In release builds, each button in the main detail grid whose Title has a "Lock" child gets
	/// its Icon and Title buttons disabled and the lock shown. Buttons lacking Title, Icon or Lock
	/// are left as they are. In other builds every button stays live.
	/// </summary>
	private void DisableEventsIfRelease ()
	{
		if(!Common.isRelease)
			return;
		
		Transform grid = Common.FindTransform( panelMain.transform, new string[]{"panelDetail", "Grid"});
		foreach( Transform button in grid ) {
			Transform buttonTitle = button.FindChild("Title");
			Transform buttonIcon = button.FindChild("Icon");
			if( buttonTitle == null || buttonIcon == null )
				continue;
			
			Transform tfLock = buttonTitle.FindChild("Lock");
			if( tfLock == null )
				continue;
						
			buttonIcon.GetComponent<UIButton>().isEnabled = false;
			buttonTitle.GetComponent<UIButton>().isEnabled = false;
			tfLock.gameObject.SetActive( true );
			
		}
	}
	
	protected override void BuildingComplete() 
	{
		Common.FindChildObject (panelMain, "panelDetail").SetActive (true);
	}

	public void OnDestroy()
	{
		DestroyRoot ();
		Network.sNetwork.mSocket.Off ("kingdom.update.item", CallbackKingdomUpdateItem);

		Instance = null;
	}

	/// <summary>
	/// Redraws whatever inventory is on screen and allows socket-driven refreshes again after
	/// OnDisable turned them off.
	/// </summary>
	protected override void OnEnable()
	{
		base.OnEnable ();
		RefreshCurrentInventory (false);
		refreshGrid = true;
	}

	public void OnDisable()
	{
		refreshGrid = false;
	}

	/// <summary>
	/// The reply is laid out as [result, itemInfo]. Only result 0 opens the result popup.
	/// mCollectAsked is left as it is, so Update does not ask again for the same finish time.
	/// </summary>
	void CallbackGetCraftEquipment(JSONArray json)
	{
		int result = json[0].Int;

		if (result == 0) // No error
		{
			JSONArray itemInfo = json[1].Array;
			PanelEquipment newEquipment = Common.FindChildObject(panelCraftResult, "panelEquipment").GetComponent<PanelEquipment>();
			newEquipment.SetData(itemInfo);

			UILocalize title = Common.FindChildObject(panelCraftResult, new string[] { "sprFrame", "frameSkillInfo", "label" }).GetComponent<UILocalize>();
			title.SetKey("2947");
			panelCraftResult.SetActive(true);
		}
	}

	/// <summary>
	/// Builds one row of the reusable inventory grid. Each of its three cells "inven_0" to
	/// "inven_2" is renamed to its index and wired to OnClickItemInInven with the cell as argument.
	/// The row's "lock" button is wired to OnClickUnLock.
	/// </summary>
	public GameObject CreateInvenSlotRow()
	{
		GameObject go = GameObject.Instantiate (KOSResources.sKOSResources.gameObjects [(int)Common.GAME_OBJECT.PANEL_INVEN_SLOT_2]);

		// Set delegate for each item
		const int ITEM_COUNT = 3;
		for(int i=0; i<ITEM_COUNT; i++) {
			GameObject item = Common.FindChildObject(go, "inven_" + i);

			UIButton itemButton = item.GetComponent<UIButton> ();
			EventDelegate itemDelegator = new EventDelegate ();
			item.name = i.ToString();
			itemDelegator.SetEx (this, "OnClickItemInInven", item);
			EventDelegate.Add(itemButton.onClick, itemDelegator);
		}

		// Set delegate for lock button
		GameObject btnLock = Common.FindChildObject (go, "lock");
		EventDelegate lockDelegator = new EventDelegate ();
		lockDelegator.SetEx (this, "OnClickUnLock", btnLock);
		EventDelegate.Add (btnLock.GetComponent<UIButton> ().onClick, lockDelegator);

		return go;
	}

	public void CallbackKingdomUpdateItem(SocketIOEvent e)
	{
		if (refreshGrid)
			RefreshCurrentInventory ();
	}

	public override void OnChangePanel ()
	{
		base.OnChangePanel ();
	}

	/// <summary>
	/// Runs every frame. RefreshCurrentCraft repeats its child lookups each time, and the "no
	/// craft" label is checked only while the series panel is current.
	/// </summary>
	void Update()
	{
		RefreshCurrentCraft();

		if(currentPanel == panelEquipmentSeries)
		{
			EquipmentCraftNone();
		}
	}

	/// <summary>
	/// Shows panelMid4_2 with a progress bar while a craft job exists and panelMid4_1 when there is
	/// none. The progress is 1 - remaining / total.
	/// </summary>
	private void RefreshCurrentCraft()
	{
		CommonData.JobInfo job = KingdomManager.sInstance.GetJob ( (int) Const.WORKER_CODE.CRAFT_EQUIPMENT );
		if (job != null) {
			PanelEquipment targetEquipment = Common.FindChildObject(panelMid4_2, "panelEquipment").GetComponent<PanelEquipment>();

			UIProgressBar progressBar = Common.FindChildObject (panelMid4_2, "progressBar").GetComponent<UIProgressBar> ();
			// For example, with totalTime 600 and the finish 150 s away, the value is 1 - 150/600
			// = 0.75.
			progressBar.value = 1f - (float)(job.finishTimeStamp - GameData.sGameData.GetDBTimestamp()) / (float)job.totalTime;

			targetEquipment.SetCode(job.jobCode, (int)Common.EQUIP_GRADE.NORMAL);

			JSONObject equipment = ScriptManager.sInstance.GetEquipment(job.jobCode, (int)Common.EQUIP_GRADE.NORMAL);
			UILabel progressName = Common.FindChildObject( progressBar.gameObject, "lblName" ).GetComponent<UILabel>();
			progressName.text  = Localization.Get( equipment ["Name_code"].Str ) + " Lv." + job.value;

			UILabelSlider progressTimeLabel = Common.FindChildObject( progressBar.gameObject, "Label" ).GetComponent<UILabelSlider>();
			progressTimeLabel.maxValue = (int) job.totalTime;
			progressTimeLabel.valuePerOne = 1;
			progressTimeLabel.ChangeValue(progressBar);

			// A finished craft is asked for once; the server's push then ends the job.
			if (job.finishTimeStamp <= GameData.sGameData.GetDBTimestamp() && job.finishTimeStamp != mCollectAsked) {
				JSONObject obj = new JSONObject ();
				mCollectAsked = job.finishTimeStamp;
				Network.sNetwork.Send ("getCraftEquipment", obj, CallbackGetCraftEquipment, this.gameObject);
			}

			panelMid4_1.SetActive(false);
			panelMid4_2.SetActive(true);
		}
		else {
			panelMid4_1.SetActive(true);
			panelMid4_2.SetActive(false);
		}
	}

	/// <summary>
	/// Builds the craft list for the selected series and part: one scroll item per distinct
	/// equipment code, all set to a single starting grade. RefreshMyShogunInfo only sends a
	/// request, so the craftability checks below run on the data GameData already holds.
	/// </summary>
	public void OnClickForgeList()
	{
		RefreshMyShogunInfo();

		NGUITools.DestroyChildren (equipmentScrollGrid.transform);

		JSONObject equipments = ScriptManager.sInstance.GetEquipments ();
		IEnumerator<KeyValuePair<string, JSONValue>> enumerator = equipments.GetEnumerator ();

		List<int> equipmentCodeList = new List<int>();
		while (enumerator.MoveNext ()) {

			KeyValuePair<string, JSONValue> kv = enumerator.Current;
			JSONObject equipment = equipments [kv.Key].Obj;
			int code = (int)equipment ["Code"].Number;

			// Keeps each code once even when several table entries share it.
			if (equipmentCodeList.Contains (code))
				continue;

			if (equipment ["Series"].Str != mSelectSeriesCode)
				continue;
			
			// A part that differs is skipped unless the EVENT part is selected; EVENT accepts
			// every part in the series.
			if (equipment ["Part"].Number != (int)mSelectPart && mSelectPart != Common.EQUIP_SLOT.EVENT)
				continue;

			equipmentCodeList.Add (code);
			Debug.Log (equipment.ToString ());
		}

		int selectedGrade = (int)Common.EQUIP_GRADE.NORMAL;

		// Walks i from RARE down through three lower values. The inner break only leaves the
		// foreach. The outer break fires once a grade above NORMAL is found craftable for any
		// code. If nothing is craftable, NORMAL stays selected.
		for (int i=(int)Common.EQUIP_GRADE.RARE; i >= ((int)Common.EQUIP_GRADE.RARE)-3; i--)
		{
			foreach (int code in equipmentCodeList) {
				if (IsCraftable (code, i)) {
					selectedGrade = i;
					break;
				}
			}
			if (selectedGrade > (int)Common.EQUIP_GRADE.NORMAL) break;
		}

		// SetGradeToCreate then applies the same grade again and moves the highlight. That needs a
		// grade between 1 and the number of grade buttons.
		for (int i = 0; i < equipmentCodeList.Count; i++)
		{
			GameObject equipmentObj = GameObject.Instantiate(panelEquipprefab);
			ControlItemForgeEquipment script = equipmentObj.GetComponent<ControlItemForgeEquipment>();
			script.SetCode(equipmentCodeList[i], selectedGrade);
			equipmentObj.transform.SetParent(equipmentScrollGrid.transform, false);
		}

		equipmentScrollGrid.repositionNow = true;

		ChangePanel(panelEquipmentCraft, true);
		SetGradeToCreate(selectedGrade);
	}

	public void OnClickClosePopCraftResult()
	{
		panelCraftResult.SetActive(false);
	}

	public void OnClickClosePopTradeResult()
	{
		panelTradeResult.SetActive(false);
	}

	public void OnClickCancelProduce()
	{
		// Only the confirm callback sends the cancel; closing the popup in any other way sends
		// nothing.
		UIMgrMenu.Instance.AddConfirmPopUp(Localization.Get("285"), Localization.Get("535"), CallbackConfirmCancelProduce, null, Localization.Get("395"), string.Empty);
	}

	public void CallbackConfirmCancelProduce(JSONArray data)
	{
		JSONObject obj = new JSONObject();

		obj.Add("workerCode", (int)Const.WORKER_CODE.CRAFT_EQUIPMENT);

		// Asks the server to cancel the equipment craft job; the reply goes to CallbackCancelJob.
		Network.sNetwork.Send("cancelJob", obj, CallbackCancelJob);
	}

	public void OnClickAccelProduce()
	{
		// Opens the item-use popup for the job accelerator consumable and passes the craft worker
		// code as its extra parameter.
		UIMgrMenu.Instance.AddPopUp( Common.UI_ID.ITEM_FOR_USE, ((int)Common.CONSUMABLE.ACCELERATER_JOB_10).ToString(), ((int)Const.WORKER_CODE.CRAFT_EQUIPMENT).ToString() );
	}

	/// <summary>
	/// The reply is laid out as [result, isComplete, equipment, itemInfo]. A craft that completes
	/// at once shows the result popup. Otherwise the screen returns to the main panel, where Update
	/// draws the job's progress.
	/// </summary>
	public void CallbackCraftEquipment(JSONArray json)
	{
		int result = (int) json[0].Number;

		if (result == 0) // No error
		{
			SoundManager.sInstance.Play( SoundManager.SFX.SUCCESS );
			JSONArray equipment = json[2].Array;

			bool isComplete = json[1].Boolean;

			if( isComplete ) {
				JSONArray itemInfo = json[3].Array;
				PanelEquipment newEquipment = Common.FindChildObject(panelCraftResult, "panelEquipment").GetComponent<PanelEquipment>();
				newEquipment.SetData(itemInfo);
				
				UILocalize title = Common.FindChildObject(panelCraftResult, new string[] { "sprFrame", "frameSkillInfo", "label" }).GetComponent<UILocalize>();
				title.SetKey("2947");
				panelCraftResult.SetActive(true);
			}
			else
				ChangePanel( panelMain );
		}
		else
			SoundManager.sInstance.Play( SoundManager.SFX.FAIL );
	}

	/// <summary>
	/// Reads the code from index 1 and the grade from index 4, the same positions as in inventory
	/// rows.
	/// </summary>
	public void ShowCraftResult(JSONArray itemInfo)
	{
		PanelEquipment newEquipment = Common.FindChildObject(panelCraftResult, "panelEquipment").GetComponent<PanelEquipment>();
		newEquipment.SetCode(itemInfo[1].Int, itemInfo[4].Int );

		UILocalize title = Common.FindChildObject(panelCraftResult, new string[] { "sprFrame", "frameSkillInfo", "label" }).GetComponent<UILocalize>();
		title.SetKey("2947");
		panelCraftResult.SetActive(true);
	}



	/// <summary>
	/// Dispatches the main menu buttons by GameObject name. For btn2 and btn5 the data is fetched
	/// first and the panel opens only in the reply: btn2 only on result 0, btn5 without checking
	/// the result.
	/// </summary>
	public void OnClickMenu1(GameObject go)
	{
		switch (go.name) {
		case "btn1":
			GoToCraftPanel (false);
			break;
		case "btn2":
			JSONObject obj = new JSONObject ();
			Network.sNetwork.Send ("getEventCraftList", new JSONObject (), (JSONArray json) => {
				int result = json [0].Int;
				if (result == 0) { // No error
					mEventCraftData = json [1].Array;
					GoToCraftPanel (true);
				}
			}, null );
			break;
		case "btn3":
			GoToInventoryPanel (inventories [0]);
			break;
		case "btn4":
			GoToInventoryPanel (inventories [1]);
			break;
		case "btn5":
			Network.sNetwork.Send ("getCurrentWeeklyEvent", new JSONObject (), (JSONArray j) => {
				mEventData = j [1].Array;
				this.GoToInventoryPanel (this.inventories [2]);
			}, null);
			break;
		}
	}

	/// <summary>
	/// Rebuilds the series grid. Normal mode adds one button per series, named by the series key
	/// and wired to OnClickEquipmentSeries. Event mode adds one button per compose entry whose
	/// event key is also an equipment series, wired to OnClickEventEquipmentCraft.
	/// </summary>
	private void GoToCraftPanel(bool isEvent)
	{
		Transform p = panelEquipmentSeries.transform;
		Transform grid = Common.FindTransform (p, new string[]{"panelDetail", "Grid"});
		NGUITools.DestroyChildren (grid);

		GameObject lblNoCraft = Common.FindChildObject (panelEquipmentSeries, "lblNoCraft");
		if (lblNoCraft != null)
		{
			lblNoCraft.SetActive(false);
		}

		UILabel title = Common.FindTransform (p, new string[]{ "panelHead", "labelTitle" }).GetComponent<UILabel>();
		if (!isEvent) {
			title.text = Localization.Get ("2014");
			UIAtlas iconAtlas = KOSResources.sKOSResources.GetAtlas (KOSResources.UI_ATLAS.AT_EQUIPMENT);
			IEnumerator<KeyValuePair<string, JSONValue>> enumerator = ScriptManager.sInstance.GetSeriesList ().GetEnumerator ();
			while (enumerator.MoveNext ()) {
				KeyValuePair<string, JSONValue> current = enumerator.Current;
				string key = current.Key;
				JSONObject val = current.Value.Obj;
				CreateCraftPanelButton (p, grid, key, "OnClickEquipmentSeries", Localization.Get (val ["Name_code"].Str), iconAtlas, val ["Asset"].Str);
			}
		} else {
			title.text = Localization.Get ("531");
			UIAtlas iconAtlas = KOSResources.sKOSResources.GetAtlas (KOSResources.UI_ATLAS.AT_EQUIPMENT);
			bool addedEventItem = false;
			for (int i = 0; i < mEventCraftData.Length; i++) {
				JSONArray equipmentInfo = mEventCraftData [i].Array;
				// In each compose entry, index 2 is the event key, 11 the schedule date text and
				// 17 the apply type. The craft name sits in a column chosen by language.
				if (equipmentInfo [1].Int == (int)Common.CRAFT_COL_KEY.COMPOSE_ITEM) {
					JSONArray compose = equipmentInfo [3].Array;
					int eventKey = compose [2].Int;
					if (!IsEventEquipmentCraft (eventKey))
						continue;

					int applyType = compose [17].Int;
					
					string period;

					Common.LANGUAGE lang = Common.GetKosLanguage ();
					int weeklyEventCraftName = (int)Common.LANGUAGE_NUMBER.Weekly_Event_CraftName_KOR;
					
					// Korean and any language not listed keep the Korean name column.
					switch (lang) {
					case Common.LANGUAGE.KR:
						break;
					case Common.LANGUAGE.JP:
						weeklyEventCraftName = (int)Common.LANGUAGE_NUMBER.Weekly_Event_CraftName_JPN;
						break;
					case Common.LANGUAGE.EN:
						weeklyEventCraftName = (int)Common.LANGUAGE_NUMBER.Weekly_Event_CraftName_ENG;
						break;
					case Common.LANGUAGE.ZH_HANS:
						weeklyEventCraftName = (int)Common.LANGUAGE_NUMBER.Weekly_Event_CraftName_SCH;
						break;
					case Common.LANGUAGE.ZH_HANT:
						weeklyEventCraftName = (int)Common.LANGUAGE_NUMBER.Weekly_Event_CraftName_TCH;
						break;
					}

					System.Int64 unixTimestamp = 0;
					// Weathered entries end one month after the parsed date. Their period text is
					// wrapped in NGUI color markup, and they get a Unix timestamp so the button
					// removes itself at that time. Other entries show the parsed date with a
					// different text key.
					if (applyType == (int)Common.EQUIP_SLOT.WEATHERED) {
						DateTime ScheduleEndDate = DateTime.Parse (compose [11].Str).AddMonths (1);
						period = Common.ConvertLocal ("4941", ScheduleEndDate.ToLocalTime().ToString("yyyy/MM/dd HH:mm"));
						period = "[C41D00]" + period;

						TimeSpan span = ScheduleEndDate - new DateTime (1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
						unixTimestamp = (System.Int64)span.TotalSeconds;
					} else {
						DateTime ScheduleEndDate = DateTime.Parse (compose [11].Str);
						period = Common.ConvertLocal ("4940", ScheduleEndDate.ToLocalTime().ToString("yyyy/MM/dd HH:mm"));
					}

					// For the icon, non-release builds give event key 0 a fixed test icon from the
					// CDN. Any event that has an event item trade row uses its EventIconAsset.
					// Entries with neither are skipped.
					string iconUrl = string.Empty;
					if (!Common.isRelease && eventKey == 0) {
						Debug.Log ("LoadAssetManager.Instance.getCDNAddress() = " + LoadAssetManager.Instance.getCDNAddress ());
						iconUrl = LoadAssetManager.Instance.getCDNAddress () + "Event/Icon/event_1.png";
					} 

					JSONObject eventItem = ScriptManager.sInstance.GetEventItemTrade (eventKey, 1);
					if (eventItem != null) {
						iconUrl = LoadAssetManager.Instance.getCDNAddress () + eventItem ["EventIconAsset"].Str;
					} else if (iconUrl == string.Empty) {
						continue;
					}

					GameObject buttonPrefab = CreateCraftPanelButton (p, grid, eventKey.ToString(), "OnClickEventEquipmentCraft", compose [weeklyEventCraftName].Str, iconAtlas, string.Empty, period);
					StartCoroutine (SetWeeklyEventIcon (buttonPrefab, iconUrl ));

					// Only the weathered branch sets a timestamp above zero, so only those buttons
					// get the self-destroy timer.
					if (unixTimestamp > 0) {
						AutoDestroyInTimestamp timer = buttonPrefab.AddComponent( typeof(AutoDestroyInTimestamp) ) as AutoDestroyInTimestamp;
						timer.Init (unixTimestamp);
					}

					addedEventItem = true;
				}
			}
		}

		UIGrid gridPanel = grid.GetComponent<UIGrid> ();
		gridPanel.enabled = true;
		ChangePanel (panelEquipmentSeries, true);
	}

	/// <summary>
	/// Hides the atlas sprite and adds a 150x150 UITexture at the same depth. It then downloads the
	/// URL and assigns the texture when the request ends, so the icon stays blank until the
	/// download finishes.
	/// </summary>
	IEnumerator SetWeeklyEventIcon(GameObject go, string url ) {
		Transform buttonTf = go.transform;
		Transform spriteTf = buttonTf.FindChild( "Sprite" );
		UISprite spriteMask = spriteTf.FindChild( "icon" ).gameObject.GetComponent<UISprite>();
		UITexture eventIcon = spriteTf.FindChild( "icon" ).gameObject.AddComponent<UITexture>();
		eventIcon.width = 150;
		eventIcon.height = 150;
		eventIcon.depth = spriteMask.depth;
		spriteMask.enabled = false;
		WWW www = new WWW( url );
		yield return www;
		eventIcon.mainTexture = www.texture;
		www.Dispose();
	}

	/// <summary>
	/// Puts a series button under parent, stretched between the panel's left and right edges with
	/// zero offset. The sprite and the label area call buttonFunc with the button itself. A
	/// non-null period turns on the UIDragScrollView components, lifts the label 24 units and shows
	/// LabelPeriod; a null period turns drag scrolling off.
	/// </summary>
	private GameObject CreateCraftPanelButton(Transform panel, Transform parent, string buttonName, string buttonFunc, string title, UIAtlas iconAtlas, string iconSprite, string period = null) {
		GameObject obj = GameObject.Instantiate (KOSResources.sKOSResources.gameObjects [(int)Common.GAME_OBJECT.BTN_EQUIPMENT_SERIES]);
		Transform objT = obj.transform;
		objT.SetParent (parent, false);
		Transform tfSprite = objT.FindChild ("Sprite");
		Transform tfPanel = objT.FindChild ("panel");
		UISprite spriteOfButton = tfSprite.FindChild ("icon").GetComponent<UISprite> ();
		UILabel labelOfButton = tfPanel.FindChild ("Label").GetComponent<UILabel> ();
		UIWidget widget = objT.GetComponent<UIWidget>();

		widget.leftAnchor.target = widget.rightAnchor.target = panel;
		widget.leftAnchor.absolute = widget.rightAnchor.absolute = 0;

		EventDelegate onClickListener = new EventDelegate ();

		// contents
		onClickListener.SetEx (this, buttonFunc, obj);
		EventDelegate.Add (tfSprite.GetComponent<UIButton> ().onClick, onClickListener);
		EventDelegate.Add (tfPanel.GetComponent<UIButton> ().onClick, onClickListener);

		obj.name = buttonName;
		labelOfButton.text = title;
		spriteOfButton.atlas = iconAtlas;
		spriteOfButton.spriteName = iconSprite;

		bool enableIcon = period != null;
		UIDragScrollView[] icons = obj.GetComponentsInChildren<UIDragScrollView>();
		foreach (UIDragScrollView icon in icons) {
			icon.enabled = enableIcon;
		}

		if (enableIcon) {
			labelOfButton.transform.localPosition += new Vector3 (0f, 24f, 0f);
			UILabel labelPeriod = tfPanel.FindChild ("LabelPeriod").GetComponent<UILabel> ();
			labelPeriod.gameObject.SetActive (true);
			labelPeriod.text = period;
		}

		return obj;
	}

	/// <summary>
	/// Selecting ID 0 clears the selection unless a row has ID 0. The event material placeholder
	/// from RefreshInventory does have ID 0, so it gets selected when present.
	/// </summary>
	void GoToInventoryPanel(Inventory inventory)
	{
		RefreshInventory (inventory);
		ChangePanel (inventory.panel, true);

		SelectItemInInventory(0L);
		ResetInventory (inventory);
	}

	void ResetInventory(Inventory inventory)
	{
		Common.UpdateReuseGrid (new GameObject[] { inventory.gridObj });
	}

	/// <summary>
	/// After a composition while the craft panel is open, the material inventory is refreshed,
	/// because crafting draws on it. Otherwise the inventory whose panel is current is refreshed,
	/// and nothing happens if the current panel is not an inventory panel.
	/// </summary>
	void RefreshCurrentInventory(bool isAfterComposition = false)
	{
		if (isAfterComposition && currentPanel == panelEquipmentCraft) {
			RefreshInventory(materialInventory);
			return;
		}

		Inventory currentInventory = inventories.FirstOrDefault ((inv) => inv.panel == currentPanel);
		if (currentInventory == null) return;

		RefreshInventory(currentInventory);
	}

	/// <summary>
	/// Rebuilds one grid from GameData. The event inventory reads the material array but keeps only
	/// event materials, while the material inventory keeps only the others. Rows are merged so that
	/// each code and grade pair appears once.
	/// </summary>
	void RefreshInventory(Inventory inventory)
	{
		bool isOrb = false, isEvent = false;

		GameObject gridObj = inventory.gridObj;
		Common.DeleteReuseNotresetGridChild(new GameObject[] { gridObj });

		int listIndex = 0;

		Common.INVEN_CODE inven = inventory.type;

		if (inven >= Common.INVEN_CODE.material_event)
		{
			isEvent = true;
			inven = Common.INVEN_CODE.material;
		}
		else if (inven == Common.INVEN_CODE.orb)
			isOrb = true;
		
		mItems = GameData.sGameData.mMyInventory [(int)inven];

		JSONArray anchorItems = new JSONArray();

		// When weekly event data is loaded and no owned row has the event material's code, a
		// placeholder row [0, code, 0, 1, 1] is added so the material still shows. This check does
		// not depend on the inventory type.
		if (mEventData != null && mEventData.Length > 0) {
			bool hasEventMaterial = false;
			JSONObject eventMaterial = ScriptManager.sInstance.GetEventMaterial( mEventData [2].Int );
			foreach( JSONValue i in mItems ) {
				JSONArray item = i.Array;
				int itemCode = item[1].Int;
				if (itemCode == eventMaterial["Code"].Int)
				{
					hasEventMaterial = true;
					break;
				}
			}

			if (!hasEventMaterial) {
				JSONArray item = new JSONArray ();
				item.Add ((double)0);
				item.Add ((double)eventMaterial ["Code"].Int);
				item.Add ((double)0);
				item.Add ((double)1);
				item.Add ((double)1);
				anchorItems.Add (item);
			}
		}

		for (int i = 0; i < mItems.Length; i++)
		{
			JSONArray item = mItems[i].Array;
			long id = item[0].Long;
			int code = item[1].Int;
			int amount = item[2].Int;
			int grade = item[4].Int;

			bool isExist = false;
			// Grades above 5 are hidden everywhere except in the event inventory.
			if (!isEvent && grade > 5)
				continue;

			// Orb rows whose flag is 2 are neither listed nor, below, added into another stack.
			if (isOrb && item[3].Int == 2)
				continue;

			for(int k=0; k<anchorItems.Length; k++)
			{
				JSONArray anchorItem = anchorItems[k].Array;
				if (anchorItem[1].Int == code && anchorItem[4].Int == grade )
				{
					isExist = true;
					break;
				}
			}

			// The first row of a code and grade pair already holds the summed stack, so later rows
			// of that pair are dropped here.
			if (isExist)
				continue;

			if( inven == Common.INVEN_CODE.material ) {
				JSONObject material = ScriptManager.sInstance.GetMaterial ( code );
				// The material table's EventKey separates event materials (nonzero) from ordinary
				// ones.
				if( isEvent != (material["EventKey"].Int!=0) )
					continue;
			}

			JSONArray mergedItem = new JSONArray();
			mergedItem.Add ((double)id);
			mergedItem.Add ((double)code);
			mergedItem.Add ((double)amount);
			mergedItem.Add ((double)1);
			mergedItem.Add ((double)grade);

			// Sums the amounts of later rows with the same code and grade. For example, rows (id
			// 7, amount 3) and (id 9, amount 5) of one pair become one row with id 7 and amount 8.
			// For orbs only later rows with flag 1 count.
			int sum = amount;
			for(int j = i+1; j < mItems.Length; j++)
			{
				JSONArray sameItem = mItems[j].Array;

				if (sameItem[1].Int == code && sameItem[4].Int == grade) {
					if ( !isOrb || sameItem[3].Int == 1 )
						sum += sameItem[2].Int;
				}
			}
			mergedItem[2].Int = sum;
			anchorItems.Add(mergedItem);
		}
		// List.Sort is not stable, so rows of equal grade may not keep their inventory order.
		anchorItems.GetList().Sort(ItemCompare);

		// Fills 60 rows of three cells each, so detail indexes run from 0 to 179. Three matches
		// the three cells that CreateInvenSlotRow builds per row.
		for (int i = 1; i <= 60; i++)
		{
			// listIndex counts rows from 1, while the detail indexes start at 0.
			ItemCellData cellData = new ItemCellData();
			cellData.listIndex = i;
			cellData.BuildingCode = (Common.BUILDING_CODE)mKingdomGround.BuildingCode;
			cellData.inven = anchorItems;
			cellData.invenCode = inven;

			for (int j = 0; j < 3; j++) {
				cellData.detailIndex.Add (listIndex);
				listIndex++;
			}

			Common.AddReuseGridChild(gridObj, new IReuseCellData[] { cellData });
		}
		Common.UpdateReuseGridNotReset(new GameObject[] { gridObj });

		// From here on, lookups see merged rows. A selected row whose ID was folded into an
		// earlier stack (id 9 in the example above) is no longer found, and the selection becomes
		// null.
		mItems = anchorItems;
		if (mSelectedItem != null) {
			mSelectedItem = GetItemJsonArray(mSelectedItem[0].Long);
		}
		// The compose dialog is only re-synced when its type matches this inventory.
		if (composeDialog != null && composeDialog.type == inven) {
			composeDialog.SelectItem(mSelectedItem);
		}
	}

	/// <summary>
	/// Negating the comparison sorts higher grades first: for grades 3 and 1, 3.CompareTo(1) is 1,
	/// which becomes -1, so grade 3 comes first.
	/// </summary>
	int ItemCompare(JSONValue a, JSONValue b)
	{
		JSONArray ja = a.Array;
		JSONArray jb = b.Array;

		return -ja [4].Int.CompareTo (jb [4].Int);
	}

	/// <summary>
	/// Empty cells have no data and are ignored. On the material or orb compose panel with the
	/// compose dialog closed, a click opens that dialog. In any other case the item is selected and
	/// the event dialog opens if it is closed.
	/// </summary>
	public void OnClickItemInInven(GameObject go)
	{
		PanelEquipment item = go.GetComponent<PanelEquipment> ();

		if (item.mData == null)
			return;
		
		long itemCode = item.mData [0].Long;
		if (!panelComposeDialog.activeSelf) {
			if (currentPanel == panelMatCompose) {
				OpenComposeMenuDialog (Common.INVEN_CODE.material, itemCode);
				return;
			}
			if (currentPanel == panelOrbCompose) {
				OpenComposeMenuDialog (Common.INVEN_CODE.orb, itemCode);
				return;
			}
		}
		
		SelectItemInInventory (itemCode);

		if (!panelEventDialog.activeSelf) {
			OpenEventDialog ();
		}
	}

	/// <summary>
	/// A linear search by ID over mItems; returns null when no row matches.
	/// </summary>
	public JSONArray GetItemJsonArray( long itemID )
	{
		for (int i = 0; i < mItems.Length; i++) {
			JSONArray item = mItems [i].Array;
			if (item [0].Long == itemID) {
				return item;
			}
		}

		return null;
	}

	public void SelectItemInInventory(long itemID )
	{
		mSelectedItem = GetItemJsonArray (itemID);
		ResetPanelState ();
	}

	/// <summary>
	/// The lock over the all-compose button shows unless the VIP level is at least LV5 and VIP is
	/// active.
	/// </summary>
	private void ResetPanelState()
	{
		if (currentPanel == panelMatCompose || currentPanel == panelOrbCompose) {
			GameObject allCompose = Common.FindChildObject (currentPanel, new string[] {
				"bot",
				"panelFoot",
				"btnAllComposite",
				"lock"
			});
			allCompose.SetActive (GameData.sGameData.GetMyVIPLevel () < (int)Common.VIP_LEVEL.LV5 || !GameData.sGameData.IsVIPActive());
		}
	}

	/// <summary>
	/// The button's name is the series key. Icons are changed only for keys in equipmentMenuIcons;
	/// other series keep their old sprite names, though the atlas is still set.
	/// </summary>
	public void OnClickEquipmentSeries( GameObject go )
	{
		mSelectSeriesCode = go.name;

		JSONObject equipment = ScriptManager.sInstance.GetSeries (mSelectSeriesCode);

		Transform p = panelEquipmentCategory.transform;

		UILabel title = Common.FindTransform (p, new string[]{ "panelHead", "labelTitle" }).GetComponent<UILabel>();
		title.text = Localization.Get( equipment ["Name_code"].Str );

		for (int i = 0; i < 6; i++) {
			UISprite iconOfButton = Common.FindTransform (p, new string[]{ "panelDetail", "Grid", i + "", "Sprite", "icon" }).GetComponent<UISprite> ();
			iconOfButton.atlas = KOSResources.sKOSResources.GetAtlas (KOSResources.UI_ATLAS.AT_EQUIPMENT);
			if (equipmentMenuIcons.ContainsKey(mSelectSeriesCode))
				iconOfButton.spriteName = "icon_" + equipmentMenuIcons[mSelectSeriesCode][i];
		}
		
		ChangePanel (panelEquipmentCategory, true);
	}

	/// <summary>
	/// Keyed by series code, with six sprite codes per series, one for each category button 0 to 5
	/// in order. The sprite name is "icon_" followed by the code.
	/// </summary>
	private readonly Dictionary<string, int[]> equipmentMenuIcons = new Dictionary<string, int[]> {
		{ "1", new int[]{60100008, 60100036, 60100039, 60100046, 60100051, 60100055} },
		{ "ja", new int[]{60100059, 60100070, 60100072, 60100074, 60100076, 60100079} },
		{ "ch", new int[]{60100082, 60100093, 60100095, 60100097, 60100099, 60100102} }
	};

	public void OnClickMenu1_1_2( GameObject go )
	{
		// Category buttons are named by slot number; int.Parse throws on any other name.
		int slot = int.Parse(go.name);
		mSelectPart = (Common.EQUIP_SLOT) slot;

		OnClickForgeList ();
	}

	/// <summary>
	/// The button's name is the event key that CreateCraftPanelButton gave it; it is used as the
	/// series code.
	/// </summary>
	public void OnClickEventEquipmentCraft( GameObject go )
	{
		mSelectPart = Common.EQUIP_SLOT.EVENT;
		mSelectSeriesCode = go.name;
		OnClickForgeList ();
	}

	public void OnClickUnLock()
	{
		// Without expansion seals, the item-use popup opens; otherwise a confirm popup names the
		// seal. Both routes end in CallbackConfirmExpandMaterialInventorySlot, which uses one
		// seal.
		int itemNum = GameData.sGameData.GetNumConsumables((int)Common.CONSUMABLE.EXPAND_SEAL);

		if( itemNum == 0 )
		{
			UIMgrMenu.Instance.AddPopUp(Common.UI_ID.ITEM_FOR_USE, ((int)Common.ABILITY_CODE.EXPAND_MATERIAL_INVENTORY_SLOT).ToString(), string.Empty, null, CallbackConfirmExpandMaterialInventorySlot );
		}
		else
		{
			JSONObject item = ScriptManager.sInstance.GetItem((int)Common.CONSUMABLE.EXPAND_SEAL);
			UIMgrMenu.Instance.AddConfirmPopUp(Localization.Get("287"), Common.ConvertLocal("1996", Localization.Get(item["Name_Code"].Str) ), CallbackConfirmExpandMaterialInventorySlot );
		}
	}

	public void CallbackConfirmExpandMaterialInventorySlot(JSONArray data)
	{
		JSONObject obj = new JSONObject();

		obj.Add("itemCode", (int)Common.CONSUMABLE.EXPAND_SEAL);
		obj.Add("param", 0);
		obj.Add("param2", string.Empty);

		Network.sNetwork.Send("useItem", obj, CallbackUseItem);
	}

	public void CallbackUseItem(JSONArray data)
	{
		// The info popup appears only while an item is selected.
		if (mSelectedItem == null)
			return;

		UIMgrMenu.Instance.AddInfoPopUp(Localization.Get("2003"), "", null);
	}

	public void OnClickComposite()
	{
		if (composeDialog == null || mSelectedItem == null)
			return;

		SendCompositeRequest (false, composeDialog.isDiscomposeMode);
	}

	public void OnClickMultiComposite()
	{
		if (composeDialog == null || mSelectedItem == null)
			return;
		
		bool isDiscomposition = composeDialog.isDiscomposeMode;

		string msg;
		if (!isDiscomposition) {
			// The counts use integer arithmetic: composing 10 items shows 10/4 = 2, and
			// disassembling 3 items shows 3*4 = 12.
			msg = Common.ConvertLocal ("2029", Mathf.FloorToInt(mSelectedItem [2].Int / 4).ToString());
		} else {
			msg = Common.ConvertLocal ("4147", Mathf.FloorToInt(mSelectedItem [2].Int * 4).ToString());
		}
		
		// isDiscomposition is captured when the button is clicked, so switching modes before
		// confirming does not change the request.
		UIMgrMenu.Instance.AddConfirmPopUp(Localization.Get("285"), msg, (JSONArray data) => {
			SendCompositeRequest(true, isDiscomposition);
		});
	}

	private void SendCompositeRequest(bool isMulti, bool isDiscomposition)
	{
		JSONObject obj = new JSONObject ();

		// The ID is sent as a double, the number type of this JSON library; "multi" is 1 or 0.
		obj.Add ("itemID", (double)mSelectedItem [0].Long);
		obj.Add ("multi", isMulti ? 1 : 0);

		if (!isDiscomposition) {
			Network.sNetwork.Send ("compositeItem", obj, CallbackCompositeItem);
		} else {
			Network.sNetwork.Send ("disassemblyItem", obj, CallbackDisassembleItem);
		}
	}

	private void CallbackCompositeItem(JSONArray json)
	{
		InternalCallbackCompositeItem(json, false);
	}

	private void CallbackDisassembleItem(JSONArray json)
	{
		InternalCallbackCompositeItem(json, true);
	}

	/// <summary>
	/// The popup title depends on the mode. The refresh runs whatever the result, and passing true
	/// makes the craft panel refresh its materials.
	/// </summary>
	private void InternalCallbackCompositeItem(JSONArray json, bool isDiscomposition)
	{
		int result = json[0].Int;

		if (result == 0) // No error
		{
			JSONArray itemInfo = json[1].Array;
			PanelEquipment newEquipment = Common.FindChildObject(panelCraftResult, "panelEquipment").GetComponent<PanelEquipment>();
			newEquipment.SetData(itemInfo);
			
			UILocalize title = Common.FindChildObject(panelCraftResult, new string[] { "sprFrame", "frameSkillInfo", "label" }).GetComponent<UILocalize>();
			title.SetKey( isDiscomposition ? "4274" : "2156");
			panelCraftResult.SetActive(true);
		}

		RefreshCurrentInventory (true);
		ResetPanelState ();
	}

	public void OnClickAllCompose()
	{
		UIMgrMenu.Instance.AddConfirmPopUp(Localization.Get("285"), Localization.Get("3097"), CallbackConfirmAllCompose);
	}

	public void OnClickLockAllCompose()
	{
		UIMgrMenu.Instance.AddInfoPopUp(Localization.Get("3096"), string.Empty);
	}

	void CallbackConfirmAllCompose(JSONArray data)
	{
		JSONObject obj = new JSONObject ();

		// All-compose only works from the material or orb compose panel; from any other panel
		// nothing is sent.
		if (currentPanel == panelMatCompose) {
			obj.Add ("invenCode", (int)Common.INVEN_CODE.material);
		} else if (currentPanel == panelOrbCompose) {
			obj.Add ("invenCode", (int)Common.INVEN_CODE.orb);
		} else
			return;

		// Socket-driven refreshes stay off until the reply arrives. CallbackCompositeAllItems
		// turns them back on whatever the result.
		refreshGrid = false;
		Network.sNetwork.Send ("compositeAllItems", obj, CallbackCompositeAllItems);
	}

	void CallbackCompositeAllItems(JSONArray json)
	{
		int result = json[0].Int;
		if (result == 0) {
			UIMgrMenu.Instance.AddPopUp(Common.UI_ID.PANEL_ITEM_GAIN, string.Empty, string.Empty, json[1].Array, null);
		} else
			UIMgrMenu.Instance.AddInfoPopUp(Localization.Get("3098"));
		RefreshCurrentInventory (false);
		refreshGrid = true;
	}

	/// <summary>
	/// Sends a request without waiting. On success the reply replaces shogunInfo and inventoryInfo
	/// in GameData.
	/// </summary>
	public void RefreshMyShogunInfo()
	{
		Network.sNetwork.Send( "getMyShogunInfo", new JSONObject(), (JSONArray json) => {
			int result = (int) json[0].Number;
			
			if(result == 0)
			{
				GameData.sGameData.shogunInfo = json[1].Array;
				GameData.sGameData.inventoryInfo = json[2].Array;
			}
		});
	}

	public GameObject CreateEquipmentCraftScrollItem()
	{
		return GameObject.Instantiate (panelEquipprefab);
	}

	public void OnClickChangeGradeToCreate(GameObject button)
	{
		// Button index i sets grade i+1; an object that is not in the list does nothing.
		for (int i = 0; i < equipmentGradeButtons.Length; i++) {
			if (button == equipmentGradeButtons [i]) {
				SetGradeToCreate (i+1);
				break;
			}
		}
	}

	public void SetGradeToCreate(int grade)
	{
		ControlItemForgeEquipment[] equipments = equipmentScrollGrid.GetComponentsInChildren<ControlItemForgeEquipment> ();
		foreach (ControlItemForgeEquipment e in equipments) {
			e.SetGrade(grade);
		}
		// grade-1 indexes the buttons, so grade must lie between 1 and
		// equipmentGradeButtons.Length.
		equipmentGradeHighlight.position = equipmentGradeButtons[grade-1].transform.position;
	}
	/// <summary>
	/// Requires the shogun level, each of up to four need slots, and enough silver. A material slot
	/// passes if composing or disassembling can cover it. For a grade above NORMAL, a last slot
	/// that holds no material needs enough copies of the same code one grade lower, with no
	/// conversion allowed.
	/// </summary>
	private bool IsCraftable(int code, int grade)
	{
		JSONObject equipment = ScriptManager.sInstance.GetEquipment (code, grade);
		bool result = GameData.sGameData.GetMyShogunLevel () >= (int)equipment ["Level"].Number;
		if (!result)
			return false;

		// Index j holds the owned count at grade j+1.
		int[] amountOfLevels = new int[5];
		int silver = 0;

		const int MAX_MATERIAL_NUM = 4;
		for (int i = 0; i < MAX_MATERIAL_NUM; i++) {
			int key = (int)equipment ["need_code_" + i].Number;
			int value = (int)equipment ["need_value_" + i].Number;

			// The silver slot's value is kept as the silver cost, and the slot then counts as
			// neither material nor same equipment.
			if (key == (int)ResourceCodes.SILVER) {
				silver = value;
				value = 1;
			}

			bool isMaterial = key != 0 && key != (int)ResourceCodes.SILVER;
			bool isSameEquipment = (i == MAX_MATERIAL_NUM-1 && grade > (int)Common.EQUIP_GRADE.NORMAL);

			if (isMaterial) {
				for (int j = 0; j < amountOfLevels.Length; j++) {
					amountOfLevels [j] = GameData.sGameData.GetNumMaterials (key, j + 1);
				}
				result &= GetCheckState (grade, amountOfLevels, value) != ControlItemForgeEquipment.CheckState.Ng;
			} else if( isSameEquipment ) {
				for (int j = 0; j < amountOfLevels.Length; j++) {
					amountOfLevels [j] = GameData.sGameData.GetNumEquipments (code, j + 1);
				}
				result &= GetCheckState (grade-1, amountOfLevels, value) == ControlItemForgeEquipment.CheckState.Ok;
			}
		}

		result &= ( GetSilver() >= silver);

		return result;
	}

	/// <summary>
	/// Index grade-1 is the target grade, so grade must be 1 to 5. Higher grades count 4x per step
	/// up, as if disassembled. Lower grades are divided by 4 per step down with integer division,
	/// as if composed. The checks run in the order Ok, OkIfComposed, OkIfDiscomposed, Ng.
	/// </summary>
	public static ControlItemForgeEquipment.CheckState GetCheckState(int grade, int[] amountOfLevels, int needValue) {
		int yieldCount = 0;
		int removalCount = 0;

		int currentGrade = grade - 1;
		int amountOfCurrentGrade = amountOfLevels [currentGrade];

		int depth = 0;
		for( int i= currentGrade; i < amountOfLevels.Length; i++ ) {
			int value = amountOfLevels[i];
			for( int j=0; j<depth; j++ ) {
				value *= 4;
			}
			yieldCount += value;
			depth++;
		}

		depth = 0;
		// For example, grade 2 with amounts [9,1,1,0,0] and a need of 3: the owned count is 1,
		// below 3. Composing gives 1 + 9/4 = 3, so the result is OkIfComposed. Disassembling would
		// give 1 + 1*4 = 5.
		for( int i= currentGrade; i >= 0; i-- ) {
			int value = amountOfLevels[i];
			for( int j=0; j<depth; j++ ) {
				value /= 4;
			}
			removalCount += value;
			depth++;
		}

		if (amountOfCurrentGrade >= needValue) return ControlItemForgeEquipment.CheckState.Ok;
		else if (removalCount >= needValue) return ControlItemForgeEquipment.CheckState.OkIfComposed;
		else if (yieldCount >= needValue) return ControlItemForgeEquipment.CheckState.OkIfDiscomposed;
		
		return ControlItemForgeEquipment.CheckState.Ng;
	}

	public static long GetSilver()
	{
		// Silver is read from the kingdom data at path [1][2][5].
		JSONArray kingdomInfo = GameData.sGameData.kingdomData[1].Array;
		JSONArray capitalInfo = kingdomInfo [2].Array;
		return (long) capitalInfo [5].Number;
	}

	/// <summary>
	/// Always refreshes the material inventory, whatever the type. It then opens the first merged
	/// row with this code and grade; if there is none, nothing opens.
	/// </summary>
	public void OpenComposeMenuDialog(Common.INVEN_CODE type, int code, int grade)
	{
		RefreshInventory (materialInventory);

		for (int i = 0; i < mItems.Length; i++) {
			JSONArray item = mItems [i].Array;
			if (item [1].Int == code && item [4].Int == grade) {
				OpenComposeMenuDialog (type, item [0].Long);
				break;
			}
		}
	}

	public void OpenComposeMenuDialog(Common.INVEN_CODE type, long itemID)
	{
		// Created on first use and then reused for every later open.
		if (composeDialog == null) {
			composeDialog = new UIForgeComposeDialog (panelComposeDialog, this);
		}
		composeDialog.Open (type, itemID);
	}

	public void OnClickChangeComposeOrDiscompose()
	{
		if (composeDialog != null) {
			composeDialog.SetDiscomposeMode (!composeDialog.isDiscomposeMode);
		}
	}

	public void SetDiscomposeModeOfDialog(bool isDiscompose)
	{
		if (composeDialog != null) {
			composeDialog.SetDiscomposeMode (isDiscompose);
		}
	}

	public void OnClickChangeGradeToCompose(Transform tf)
	{
		if (composeDialog != null) {
			composeDialog.ChangeItem ( tf );
		}
	}

	/// <summary>
	/// Closes both dialogs; the VIP lock is re-checked only on a compose panel.
	/// </summary>
	public void OnClickCloseComposeMenuDialog()
	{
		if (composeDialog != null) {
			composeDialog.Close ();
		}
		if (eventDialog != null) {
			eventDialog.Close ();
		}

		if (currentPanel == panelMatCompose || currentPanel == panelOrbCompose) {
			ResetPanelState ();
		}
	}

	/// <summary>
	/// Open returns the event key that is sent to the server; the reply goes to
	/// CallbackOpenEventDialog.
	/// </summary>
	public void OpenEventDialog() {
		if (eventDialog == null) {
			eventDialog = new UIForgeEventDialog (panelEventDialog, this);
		}

		JSONObject obj = new JSONObject();
		obj.Add("eventKey", eventDialog.Open());
		Network.sNetwork.Send("getWeeklyEventItem", obj, CallbackOpenEventDialog);
	}

	/// <summary>
	/// On an error the dialog closes. Once the stored amount reaches the needed amount, a trade is
	/// sent automatically. The trade reply asks for the state again, so trades repeat while enough
	/// stays stored.
	/// </summary>
	private void CallbackOpenEventDialog(JSONArray json)
	{
		if (eventDialog == null) {
			return;
		}

		if (json [0].Int != 0) { // ERROR
			eventDialog.Close ();
			return;
		}

		JSONArray eventItem = json [1].Array;
		int stored = eventItem [4].Int;
		eventDialog.UpdateInterfaces (eventItem [2].Int, eventItem [3].Int, stored, eventItem[5].Int, eventItem [6].Str);

		if (stored >= eventDialog.needAmount) {
			TradeEventItem ();
		}
	}

	public void OnClickConsumeEventItem()
	{
		ConsumeEventItems (false);
	}

	public void OnClickConsumePluralEventItems()
	{
		ConsumeEventItems (true);
	}

	/// <summary>
	/// The reply has the same shape as "getWeeklyEventItem", so it goes through
	/// CallbackOpenEventDialog.
	/// </summary>
	private void ConsumeEventItems(bool isPlural)
	{
		if (eventDialog == null) {
			return;
		}

		JSONObject obj = new JSONObject ();
		obj.Add ("eventKey", eventDialog.eventKey);
		obj.Add ("itemCount", eventDialog.GetAmountToConsume(isPlural));
		Network.sNetwork.Send("storeWeeklyEventItem", obj, CallbackConsumeEventItems);
	}

	private void CallbackConsumeEventItems(JSONArray json)
	{
		if (eventDialog == null) {
			return;
		}

		if (json [0].Int != 0) { // ERROR
			eventDialog.Close ();
			return;
		}

		JSONArray eventItem = json [1].Array;
		int stored = eventItem [4].Int;

		CallbackOpenEventDialog (json);
	}

	private void TradeEventItem()
	{
		JSONObject obj = new JSONObject ();
		obj.Add ("eventKey", eventDialog.eventKey);
		Network.sNetwork.Send ("tradeWeeklyEventItem", obj, CallbackTradeEventItem);
	}

	/// <summary>
	/// The traded item row is [code, grade, qty], which differs from the inventory row layout. The
	/// name table is chosen by inventory type, and consumables use the "Name_Code" key. The dialog
	/// state is requested again afterwards.
	/// </summary>
	private void CallbackTradeEventItem(JSONArray json)
	{
		if (eventDialog == null) {
			return;
		}

		if (json [0].Int != 0) { // ERROR
			eventDialog.Close ();
			return;
		}

		JSONArray item = json [1].Array;
		int code = item [0].Int;
		int qty = item [2].Int;
		int grade = item [1].Int;

		JSONObject obj = new JSONObject();
		string name_key = "Name_code";
		Common.INVEN_CODE inven = Common.GetInvenCode( code );
		switch( inven ) {
		case Common.INVEN_CODE.material:
			obj = ScriptManager.sInstance.GetMaterial (code);
			break;
		case Common.INVEN_CODE.orb:
			obj = ScriptManager.sInstance.GetOrb (code, 1);
			break;
		case Common.INVEN_CODE.equipment:
			obj = ScriptManager.sInstance.GetEquipment(code, grade);
			break;
		case Common.INVEN_CODE.consumable:
			obj = ScriptManager.sInstance.GetItem (code);
			name_key = "Name_Code";
			break;
		}

		UISprite itemFrameSpr = Common.FindChildObject (panelTradeResult, new string[]{ "panelEquipment", "panelName" }).GetComponent<UISprite> ();

		PanelEquipment newEquipment = Common.FindChildObject (panelTradeResult, "panelEquipment").GetComponent<PanelEquipment>();
		newEquipment.SetCode( code, grade, qty );

		UILabel title = Common.FindChildObject (panelTradeResult, new string[] { "sprFrame", "frameSkillInfo", "label" }).GetComponent<UILabel> ();
		title.text = Common.ConvertLocal ("2698", Localization.Get (obj [name_key].Str), qty.ToString ());
		panelTradeResult.SetActive (true);

		JSONObject request = new JSONObject();
		request.Add("eventKey", eventDialog.eventKey);
		Network.sNetwork.Send("getWeeklyEventItem", request, CallbackOpenEventDialog);
	}

	/// <summary>
	/// Scans the whole equipment table for a series equal to the event key written as text.
	/// </summary>
	private bool IsEventEquipmentCraft(int eventKey) {
		JSONObject equipments = ScriptManager.sInstance.GetEquipments ();

		foreach (KeyValuePair< string, JSONValue > pair in equipments) {
			if (pair.Value.Obj ["Series"].Str == eventKey.ToString()) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Shows the "no craft" label when the series grid has no buttons, for example an event list
	/// with no current events, and hides it otherwise.
	/// </summary>
	private void EquipmentCraftNone() {
		GameObject grid = Common.FindChildObject (panelEquipmentSeries, new string[] {
			"panelDetail",
			"Grid"
		});
		GameObject lblNoCraft = Common.FindChildObject (panelEquipmentSeries, "lblNoCraft");

		if( lblNoCraft == null || grid == null )
			return;

		if( grid.transform.childCount <= 0 ) {
			lblNoCraft.SetActive(true);
		}
		else {
			lblNoCraft.SetActive(false); 
		}
	}
}
