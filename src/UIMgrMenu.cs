/*
 * Keeps the main menu's scene references and connects Socket.IO server events to this class's
 * handler methods. Awake keeps the object across scene loads and publishes it as Instance. It then
 * looks up several panels by child name, subscribes a handler to each server event, and creates a
 * hidden burning panel. Last, it sets up the kingdom, a level-up popup manager and purchasing from
 * the gold package list. OnDestroy unsubscribes the same event/handler pairs, so the two lists
 * must change together or a handler stays on the socket after this object is gone. March, panel
 * and alarm collections declared here are shared with the other parts of this partial class.
 */
using UnityEngine;
using System.Collections.Generic;
using Boomlagoon.JSON;

public partial class UIMgrMenu : MonoBehaviour
{
	#region UIParts

	/// <summary>
	/// Awake replaces panelTopMenu and panelBottomMenu with objects found by name, so whatever is
	/// assigned in the inspector for these two is overwritten.
	/// </summary>
	public GameObject panelTopMenu;
	public GameObject panelGoldMenu;
	public GameObject panelTopBar;
	public GameObject panelBottomMenu;
	public GameObject panelDebugInfo;
	public UILabel labelDebugInfo;
	public UILabel lblGold;

	/// <summary>
	/// Awake reassigns panelFarm through panelTH by child name, and panelTH is looked up under the
	/// name "panelTreasure", not "panelTH".
	/// </summary>
	public GameObject panelFarm;
	public GameObject panelBarrack;
	public GameObject panelArmory;
	public GameObject panelForge;
	public GameObject panelTH;
	/// <summary>
	/// Created in Awake from the PANEL_BURNING entry of KOSResources uiObjects, parented under this
	/// menu and left inactive.
	/// </summary>
	private GameObject goBurning;
	private GameObject mCurrentPanel;
	public GameObject panelBackground;
	public GameObject panelShogun;
	public GameObject panelTask;
	public GameObject detailInfo;
	public GameObject gridTask;
	public GameObject panelFavorite;
	public GameObject panelEditFavorite;
	public GameObject panelEmpireSearch;
	public GameObject panelBattleMonitor;

	public GameObject panelCommonMenu;
	public GameObject lblNoAlliance;
	
	public GameObject panelAlarm;
	public GameObject lblAlarm;
	
	public GameObject panelResBtns;
	
	public GameObject btnMarchList;
	public GameObject btnBattleMonitor;
	public GameObject btnFavorite;
	public GameObject btnUnderAttack;
	public GameObject btnAllianceSupport;
	public UILabel lblNumMarchList;
	
	public GameObject panelUpgradeError;
	public GameObject panelAlreadyWork;
	public GameObject panelNotAvailable;
	
	public GameObject panelChatList;
	public GameObject iconIndicator;
	public UICenterOnChild centerChatList;
	public GameObject panelGlobalChatLog;
	public GameObject panelAllianceChatLog;
	
	public GameObject panelKingdomMenu;
	public GameObject panelEmpireMenu;
	
	public GameObject panelNewMail;
	public UILabel lblNewMail;
	
	public GameObject panelNewSupport;
	public UILabel lblNewSupport;
	
	public GameObject panelNewAlliance;
	public UILabel lblNewAlliance;

	public GameObject panelNewReward;
	public UILabel lblNewReward;

	public GameObject btnGold;
	public GameObject btnWorldmap;
	public GameObject btnKingdom;
	public GameObject btnBuff;
	public GameObject btnItem;
	public GameObject btnQuest;
	
	public UILabel lblBuff;

	public UILabel lblVIPHead;
	public UILabel lblVIPLevel;

	public GameObject myKingdomPos;

	public UILabel labelPower;
	
	public UILabel labelLevel;
	public UILabel labelGold;
	
	public UILabel lblX;
	public UILabel lblY;

	public GameObject goItemTask;

	#endregion UIParts

	public GameObject tutorialObjL;
	public UISprite iconShogun;
	public UISlider sliderShogunExp;
	
	/// <summary>
	/// One label per entry; the array length comes from the inspector.
	/// </summary>
	public UILabel[] lblNewChat;

	#region Instance & variables

	/// <summary>
	/// Both branches of Awake's null check assign this, so with two live menus the one that woke
	/// last is the one every caller reaches.
	/// </summary>
	public static UIMgrMenu Instance;

	private List<GameObject> mPanelList = new List<GameObject>();
	/// <summary>
	/// Maps each UI_ID to the panel object shown for it; LastDictionary is used here as it stands.
	/// </summary>
	private LastDictionary<Common.UI_ID, GameObject> mPanelsById = new LastDictionary<Common.UI_ID, GameObject>();
	private List<string> mAlarms = new List<string>();

	public GameObject getResPrefab;
	public GameObject objectpool;
    public GameObject resShow;
	private Coroutine resCor;

	/// <summary>
	/// Starts at zero, so the first comparison against it sees no earlier alarm.
	/// </summary>
	private long prevAlarmTime = 0L;
	private bool mbInit_chatpos;
	
	public int siteCode;
	public string siteUID;
	public string siteName;
	
	private bool mReconnectSocketIO = false;
	public int uid;
	public string passwd;

	private bool mCheckedNoticeOnce = false;
	
	public long mCurrentUID;
	
	public bool noTask;
	public bool itemPanelJump;

	private int offset;

	private int mItemIconCode;
	private bool mPanel;
	private bool mInit;
	private bool mPopupClosing;
	private bool mPanelClosing;
	private CURRENT_SCENE mCurrentScene;

	private LevelupPopupManager _lvupPopupManager;
	public bool taskOpened;
	private bool isCoroutineShowAlarm;

	private GameObject spriteObj;
	private GUIStyle style;
	private int _counter;

	private bool goItemInst = true;
	public string mCurrentName = string.Empty;
	private bool mEnable = true;

	private List<GameObject> lstGlobalChatLog = new List<GameObject>();
	private List<GameObject> lstAllianceChatLog = new List<GameObject>();
	/// <summary>
	/// mMyMarchList is a plain list, while mMarchList below is keyed by a long march id, so a
	/// repeated id replaces the earlier entry.
	/// </summary>
	public List<CommonData.MarchInfo> mMyMarchList = new List<CommonData.MarchInfo>();
	public Dictionary<long, CommonData.MarchInfo> mMarchList = new Dictionary<long, CommonData.MarchInfo>();
	private List<long> myMarchId = new List<long>();
	/// <summary>
	/// Public so other scripts can reach the pools by string key, but hidden from the inspector.
	/// </summary>
	[HideInInspector]
	public Dictionary<string, CGameObjectPool<GameObject>> mDicObjects_pool = new Dictionary<string, CGameObjectPool<GameObject>>();
	private List<string> alarms = new List<string>();
	private List<AllianceDefenseDataClass> allianceDefenseData = new List<AllianceDefenseDataClass>();

	/// <summary>
	/// Read by the disconnect handler: while true, a socket disconnect is only logged and
	/// InitKingdom is not called.
	/// </summary>
	[HideInInspector]
	public bool mStopPing = false;
	/// <summary>
	/// It gets its value inside the On call in Awake, in the same expression that registers it, so
	/// the stored delegate and the registered one are the same instance.
	/// </summary>
	System.Action<SocketIO.SocketIOEvent> mOnDisconnect;

	#endregion Instance & variables

	#region Monobehaviour

	/// <summary>
	/// Order matters. The socket handlers are registered before InitKingdom(true) runs, and
	/// panelTopMenu is resolved before the lookups that search beneath it.
	/// </summary>
	void Awake()
    {
        // The component is passed, but Unity keeps its game object across scene loads, so the
        // registered socket handlers live until this object is destroyed.
        Object.DontDestroyOnLoad(this);

        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            Instance = this;
        }

        // In a CBT build the gold button's UIButton component is turned off, so the button no
        // longer responds; its object stays active.
        if (Common.isCBT())
        {
            btnGold.GetComponent<UIButton>().enabled = false;
        }

		// UIMgrIndicator.Instance must already exist when this runs, or reading its gameObject
		// throws before any handler is registered.
		UIMgrIndicator.Instance.gameObject.SetActive(false);
		// panelTopMenu must be found first, because panelDebugInfo and panelTask are searched only
		// under it rather than under the whole menu.
		panelTopMenu = Common.FindTransform(transform, "panelTopMenu").gameObject;
		panelBottomMenu = Common.FindChildObject(gameObject, "panelBottomMenu");

		panelFarm = Common.FindChildObject(gameObject, "panelFarm");
		panelBarrack = Common.FindChildObject(gameObject, "panelBarrack");
		panelArmory = Common.FindChildObject(gameObject, "panelArmory");
		panelForge = Common.FindChildObject(gameObject, "panelForge");
		panelTH = Common.FindChildObject(gameObject, "panelTreasure");

		panelDebugInfo = Common.FindChildObject(panelTopMenu, "panelDebugInfo");
		panelShogun = Common.FindChildObject(gameObject, "panelShogun");
		panelTask = Common.FindChildObject(panelTopMenu, "panelTask");
		panelFavorite = Common.FindChildObject(gameObject, "panelFavorite");
		panelEditFavorite = Common.FindChildObject(gameObject, "panelEditFavorite");
		panelEmpireSearch = Common.FindChildObject(gameObject, "panelEmpireSearch");
		panelBattleMonitor = Common.FindChildObject(gameObject, "panelBattleMonitor");
		
		// Runs only when a tk2d UI audio manager exists. effectsoundvalue is used directly as the
		// mute flag, so true silences that audio source.
		if(tk2dUIAudioManager.Instance)
		{
			AudioSource audioSrc = tk2dUIAudioManager.Instance.gameObject.GetComponent<AudioSource>();
			audioSrc.mute = GameData.sGameData.effectsoundvalue;
		}
		
		// The lambda is kept in mOnDisconnect, so OnDestroy can take it off.
		Network.sNetwork.mSocket.On("disconnect", mOnDisconnect = (SocketIO.SocketIOEvent ev) => { 
				Debug.Log("Socket Disconnect");
			// InitKingdom is called here with false, while Awake calls it with true.
			if(!mStopPing) {
				InitKingdom(false);
			}
		} );
		
		// Each server event name is paired with one handler from another part of this class. The
		// same pairs appear in OnDestroy, so any event added here needs a matching Off there.
		Network.sNetwork.mSocket.On("open", CallbackOpenConnection);
		Network.sNetwork.mSocket.On("march.new", CallbackMarchNew);
		Network.sNetwork.mSocket.On("march.list", CallbackMarchList);
		Network.sNetwork.mSocket.On("march.update", CallbackMarchUpdate);
		Network.sNetwork.mSocket.On("march.delete", CallbackMarchDelete);
		Network.sNetwork.mSocket.On("kingdom.add.job", CallbackJobNew);
		Network.sNetwork.mSocket.On("kingdom.update.job", CallbackKingdomUpdateJob);
		// The names do not line up by number: "battle.finish3" goes to CallbackBattleFinish and
		// "battle.finish2" goes to CallbackBattleFinish2.
		Network.sNetwork.mSocket.On("battle.finish3", CallbackBattleFinish);
		Network.sNetwork.mSocket.On("battle.finish2", CallbackBattleFinish2);
		Network.sNetwork.mSocket.On("kingdom.update.resource", CallbackResourceUpdate);
		Network.sNetwork.mSocket.On("kingdom.update.gold", CallbackGoldUpdate);
		Network.sNetwork.mSocket.On("kingdom.update.power", CallbackPowerUpdate);
		Network.sNetwork.mSocket.On("kingdom.update.troops", CallbackUpdateTroops);
		Network.sNetwork.mSocket.On("kingdom.update.traps", CallbackUpdateTraps);
		Network.sNetwork.mSocket.On("march.underattack", CallbackMarchUnderAttack);
		Network.sNetwork.mSocket.On("kingdom.new", CallbackKingdomNew);
		Network.sNetwork.mSocket.On("camping.new", CallbackCampingNew);
		Network.sNetwork.mSocket.On("chat.send", CallbackChatSend); 
		Network.sNetwork.mSocket.On("mail.new", CallbackMailNew); 
		Network.sNetwork.mSocket.On("mail.new.type", CallbackMailNewType); 
		Network.sNetwork.mSocket.On("quest.claim", CallbackQuestClaim);
		Network.sNetwork.mSocket.On("shogun.update.level", CallbackShogunUpdateLevel);
		Network.sNetwork.mSocket.On("shogun.update.exp", CallbackShogunUpdateExp);
		Network.sNetwork.mSocket.On("shogun.update.stamina", CallbackShogunUpdateStamina);
		Network.sNetwork.mSocket.On("kingdom.cancel.job", CallbackKingdomCancelJob);
		Network.sNetwork.mSocket.On("kingdom.finish.job", CallbackKingdomFinishJob);
		Network.sNetwork.mSocket.On("kingdom.update.item", CallbackKingdomUpdateItem);
		Network.sNetwork.mSocket.On("kingdom.update.building", CallbackKingdomUpdateBuilding);
		Network.sNetwork.mSocket.On("kingdom.refresh.building", CallbackKingdomRefreshBuilding);
		Network.sNetwork.mSocket.On("kingdom.refresh.building2", CallbackKingdomRefreshBuilding2);
		Network.sNetwork.mSocket.On("kingdom.destroy.building", CallbackKingdomDestroyBuilding);
		Network.sNetwork.mSocket.On("kingdom.update.booster", CallbackKingdomUpdateBooster);
		Network.sNetwork.mSocket.On("rally.new", CallbackRallyNew);
		Network.sNetwork.mSocket.On("rally.finish", CallbackRallyFinish);
		Network.sNetwork.mSocket.On("rally.update.marchtorally", CallbackRallyUpdateMarchToRally);
		Network.sNetwork.mSocket.On("rally.update.marchtotarget", CallbackRallyUpdateMarchToTarget);
		Network.sNetwork.mSocket.On("kingdom.move", CallbackKingdomMove);
		Network.sNetwork.mSocket.On("empire.destroy.fieldobject", CallbackEmpireDestroyFieldObject);
		Network.sNetwork.mSocket.On("empire.update.fieldobject", CallbackEmpireUpdateFieldObject);
		Network.sNetwork.mSocket.On("sanctuary.occupy", CallbackSanctuaryOccupy);
		Network.sNetwork.mSocket.On("tower.finish", CallBackTowerFinish);
		Network.sNetwork.mSocket.On("empire.emperor", CallbackEmpireEmperor);
		Network.sNetwork.mSocket.On("empire.appoint.title", CallbackEmpireAppointTitle);
		Network.sNetwork.mSocket.On("research.update", CallbackResearchUpdate);
		Network.sNetwork.mSocket.On("kingdom.update.boosters", CallbackUpdateBoosters);
		Network.sNetwork.mSocket.On("shogun.update.sp", CallbackShogunUpdateSP);
		Network.sNetwork.mSocket.On("user.update.vip", CallbackUserUpdateVIP);
		Network.sNetwork.mSocket.On("kingdom.update.buff", CallbackKingdomUpdateBuff);
		Network.sNetwork.mSocket.On("alliance.update.support", CallbackAllianceUpdateSupport);
		Network.sNetwork.mSocket.On("alliance.add.support", CallbackAllianceAddSupport);
		Network.sNetwork.mSocket.On("alliance.delete.support", CallbackAllianceDeleteSupport);
		Network.sNetwork.mSocket.On("kingdom.update.state", CallbackKingdomUpdateState);
		Network.sNetwork.mSocket.On("alliance.leave", CallbackAllianceLeave);
		Network.sNetwork.mSocket.On("kingdom.notify.resourcesupport", CallbackNotifyResourceSupport);
		Network.sNetwork.mSocket.On("kingdom.notify.finishresourcesupport", CallbackNotifyFinishResourceSupport);
		Network.sNetwork.mSocket.On("kingdom.notify.chatinvite", CallbackNotifyChatInvite);
		Network.sNetwork.mSocket.On("kingdom.notify.acceptchatinvite", CallbackNotifyAcceptChatInvite);
		Network.sNetwork.mSocket.On("system.gift.new", CallbackSystemGiftNew);
		Network.sNetwork.mSocket.On("friend.new", CallbackFriendNew);
		Network.sNetwork.mSocket.On("friend.out", CallbackFriendOut);
		Network.sNetwork.mSocket.On("alliance.join.request", CallbackAllianceJoinRequest);
		Network.sNetwork.mSocket.On("alliance.invite.request", CallbackAllianceInviteRequest);
		Network.sNetwork.mSocket.On("alliance.gift.new", CallbackAllianceGiftNew);
		Network.sNetwork.mSocket.On("duplicated.login", CallbackDuplicatedLogin);
		Network.sNetwork.mSocket.On("alliance.join", CallbackAllianceJoin);
		Network.sNetwork.mSocket.On("user.add.reward", CallbackUserAddReward);
		Network.sNetwork.mSocket.On("rally.update.defense", CallbackRallyUpdateDefense);
		

		// The prefab is picked by casting the UI_ID enum to an index into uiObjects. Passing false
		// to SetParent keeps the prefab's local position, rotation and scale under this menu
		// instead of preserving its world placement.
		goBurning = Instantiate(KOSResources.sKOSResources.uiObjects[(int)Common.UI_ID.PANEL_BURNING]);
		goBurning.SetActive(false);
		goBurning.transform.SetParent(transform, false);
		
		// Runs only after every socket handler above is registered, so server events that follow
		// kingdom setup already have a receiver.
		InitKingdom(true);
		_lvupPopupManager = new LevelupPopupManager();

		// If GetGoldPackages returned null, the GetEnumerator call would throw and purchasing
		// would not be initialized.
		JSONObject jsonResult = ScriptManager.sInstance.GetGoldPackages ();
		var item = jsonResult.GetEnumerator();
		
		// The enumerator is handed over unstarted, so Purchaser.Initialize does the walk over the
		// package entries itself.
		Purchaser.Instance.Initialize (item);

        
        // Runs last, after the burning panel has been instantiated. Unity carries out the unload
        // asynchronously, and the returned operation is not waited on here.
        Resources.UnloadUnusedAssets();
    }
	
	/// <summary>
	/// Start runs after the Awake calls of the scene's objects, so the plugin handler is
	/// initialized only once this menu and its socket handlers are set up; it is skipped when no
	/// handler instance exists.
	/// </summary>
	private void Start() {
		if(PluginMsgHandler.inst) {
			PluginMsgHandler.inst.Init();
		}
	}
	
	/// <summary>
	/// Each handler is passed as a method group, which builds a new delegate. Delegates for the
	/// same method on the same target compare equal, so Off can remove them. A lambda has no such
	/// twin, which is why the disconnect handler needs its stored reference.
	/// </summary>
	private void OnDestroy()
	{
		// Uses the exact delegate stored in Awake; writing the lambda out again here would not
		// match the registered one and would leave it attached.
		Network.sNetwork.mSocket.Off("disconnect", mOnDisconnect);
		Network.sNetwork.mSocket.Off("open", CallbackOpenConnection);
		Network.sNetwork.mSocket.Off("march.new", CallbackMarchNew);
		Network.sNetwork.mSocket.Off("march.list", CallbackMarchList);
		Network.sNetwork.mSocket.Off("march.update", CallbackMarchUpdate);
		Network.sNetwork.mSocket.Off("march.delete", CallbackMarchDelete);
		Network.sNetwork.mSocket.Off("kingdom.add.job", CallbackJobNew);
		Network.sNetwork.mSocket.Off("kingdom.update.job", CallbackKingdomUpdateJob);
		Network.sNetwork.mSocket.Off("battle.finish3", CallbackBattleFinish);
		Network.sNetwork.mSocket.Off("battle.finish2", CallbackBattleFinish2);
		Network.sNetwork.mSocket.Off("kingdom.update.resource", CallbackResourceUpdate);
		Network.sNetwork.mSocket.Off("kingdom.update.gold", CallbackGoldUpdate);
		Network.sNetwork.mSocket.Off("kingdom.update.power", CallbackPowerUpdate);
		Network.sNetwork.mSocket.Off("kingdom.update.troops", CallbackUpdateTroops);
		Network.sNetwork.mSocket.Off("kingdom.update.traps", CallbackUpdateTraps);
		Network.sNetwork.mSocket.Off("march.underattack", CallbackMarchUnderAttack);
		Network.sNetwork.mSocket.Off("kingdom.new", CallbackKingdomNew);
		Network.sNetwork.mSocket.Off("camping.new", CallbackCampingNew);
		Network.sNetwork.mSocket.Off("chat.send", CallbackChatSend);
		Network.sNetwork.mSocket.Off("mail.new", CallbackMailNew);
		Network.sNetwork.mSocket.Off("mail.new.type", CallbackMailNewType);
		Network.sNetwork.mSocket.Off("quest.claim", CallbackQuestClaim);
		Network.sNetwork.mSocket.Off("shogun.update.level", CallbackShogunUpdateLevel);
		Network.sNetwork.mSocket.Off("shogun.update.exp", CallbackShogunUpdateExp);
		Network.sNetwork.mSocket.Off("shogun.update.stamina", CallbackShogunUpdateStamina);
		Network.sNetwork.mSocket.Off("kingdom.cancel.job", CallbackKingdomCancelJob);
		Network.sNetwork.mSocket.Off("kingdom.finish.job", CallbackKingdomFinishJob);
		Network.sNetwork.mSocket.Off("kingdom.update.item", CallbackKingdomUpdateItem);
		Network.sNetwork.mSocket.Off("kingdom.update.building", CallbackKingdomUpdateBuilding);
		Network.sNetwork.mSocket.Off("kingdom.refresh.building", CallbackKingdomRefreshBuilding);
		Network.sNetwork.mSocket.Off("kingdom.refresh.building2", CallbackKingdomRefreshBuilding2);
		Network.sNetwork.mSocket.Off("kingdom.destroy.building", CallbackKingdomDestroyBuilding);
		Network.sNetwork.mSocket.Off("kingdom.update.booster", CallbackKingdomUpdateBooster);
		Network.sNetwork.mSocket.Off("rally.new", CallbackRallyNew);
		Network.sNetwork.mSocket.Off("rally.finish", CallbackRallyFinish);
		Network.sNetwork.mSocket.Off("rally.update.marchtorally", CallbackRallyUpdateMarchToRally);
		Network.sNetwork.mSocket.Off("rally.update.marchtotarget", CallbackRallyUpdateMarchToTarget);
		Network.sNetwork.mSocket.Off("kingdom.move", CallbackKingdomMove);
		Network.sNetwork.mSocket.Off("empire.destroy.fieldobject", CallbackEmpireDestroyFieldObject);
		Network.sNetwork.mSocket.Off("empire.update.fieldobject", CallbackEmpireUpdateFieldObject);
		Network.sNetwork.mSocket.Off("sanctuary.occupy", CallbackSanctuaryOccupy);
		Network.sNetwork.mSocket.Off("tower.finish", CallBackTowerFinish);
		Network.sNetwork.mSocket.Off("empire.emperor", CallbackEmpireEmperor);
		Network.sNetwork.mSocket.Off("empire.appoint.title", CallbackEmpireAppointTitle);
		Network.sNetwork.mSocket.Off("research.update", CallbackResearchUpdate);
		Network.sNetwork.mSocket.Off("kingdom.update.boosters", CallbackUpdateBoosters);
		Network.sNetwork.mSocket.Off("shogun.update.sp", CallbackShogunUpdateSP);
		Network.sNetwork.mSocket.Off("user.update.vip", CallbackUserUpdateVIP);
		Network.sNetwork.mSocket.Off("kingdom.update.buff", CallbackKingdomUpdateBuff);
		Network.sNetwork.mSocket.Off("alliance.update.support", CallbackAllianceUpdateSupport);
		Network.sNetwork.mSocket.Off("alliance.add.support", CallbackAllianceAddSupport);
		Network.sNetwork.mSocket.Off("alliance.delete.support", CallbackAllianceDeleteSupport);
		Network.sNetwork.mSocket.Off("kingdom.update.state", CallbackKingdomUpdateState);
		Network.sNetwork.mSocket.Off("alliance.leave", CallbackAllianceLeave);
		Network.sNetwork.mSocket.Off("kingdom.notify.resourcesupport", CallbackNotifyResourceSupport);
		Network.sNetwork.mSocket.Off("kingdom.notify.finishresourcesupport", CallbackNotifyFinishResourceSupport);
		Network.sNetwork.mSocket.Off("kingdom.notify.chatinvite", CallbackNotifyChatInvite);
		Network.sNetwork.mSocket.Off("kingdom.notify.acceptchatinvite", CallbackNotifyAcceptChatInvite);
		Network.sNetwork.mSocket.Off("system.gift.new", CallbackSystemGiftNew);
		Network.sNetwork.mSocket.Off("friend.new", CallbackFriendNew);
		Network.sNetwork.mSocket.Off("friend.out", CallbackFriendOut);
		Network.sNetwork.mSocket.Off("alliance.join.request", CallbackAllianceJoinRequest);
		Network.sNetwork.mSocket.Off("alliance.invite.request", CallbackAllianceInviteRequest);
		Network.sNetwork.mSocket.Off("alliance.gift.new", CallbackAllianceGiftNew);
		Network.sNetwork.mSocket.Off("duplicated.login", CallbackDuplicatedLogin);
		Network.sNetwork.mSocket.Off("alliance.join", CallbackAllianceJoin);
		Network.sNetwork.mSocket.Off("user.add.reward", CallbackUserAddReward);
		Network.sNetwork.mSocket.Off("rally.update.defense", CallbackRallyUpdateDefense);
	}
	#endregion Monobehaviour
}
