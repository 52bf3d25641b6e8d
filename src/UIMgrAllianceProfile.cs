using UnityEngine;
using Boomlagoon.JSON;
using System;

using Json = Boomlagoon.JSON;
#if ENABLE_LOG
using Debug = UnityEngine.Debug;
#endif

public class UIMgrAllianceProfile : UIMgrRoot
{
	#region panel
	public GameObject		panelProfile;
	public GameObject		panelOverview;
	public GameObject		panelBoard;
	public GameObject		panelBoardWrite;
	public GameObject		panelMembers;
	public GameObject[]		panelRankList;
	public GameObject[]		panelClassList;
	public GameObject		panelPowerList;	
	#endregion
	#region member panel anchors
	public UIButton			btnMemberTab1;
	public UIButton			btnMemberTab2;
    public UIButton			btnMemberTab3;

	public bool[]   		isOnOff = new bool[5];
	public bool[]   		isOnOffByClass = new bool[4];
	public GameObject		panelMemberList1;
	public GameObject		panelMemberList2;
	public GameObject		panelMemberList3;
	public UITable			tblCurrent;
	#endregion
	#region overview panel
	public UILabel			lblAllianceLevel;
	public UITable			tblOverview;
	#endregion
	public UIInput			ipArticleContent;

	public long			mAllianceID;
	private JSONArray   mAllianceInfo;
	public UILabel      lblProfile;
	private JSONArray	mMyAllianceMembers;

	public static UIMgrAllianceProfile	Instance;

	// Use this for initialization
	void Start ()
	{
		Instance = this;

		isOnOff[0] = true;
		isOnOff[1] = true;
		isOnOff[2] = true;
		isOnOff[3] = true;
		isOnOff[4] = true;

		isOnOffByClass[0]	= true;
		isOnOffByClass[1]	= true;
		isOnOffByClass[2] 	= true;
		isOnOffByClass[3]	= true;

		ChangePanel(panelProfile, true);

		bool	isLeader = GameData.sGameData.GetMyAllianceLeaderUID() == GameData.sGameData.GetMyUID();
		setMailButtonEnabled(!isLeader);

		RefreshGetAllianceProfile();
	}

	private	void	setMailButtonEnabled( bool enabled )
	{
		GameObject	go = Common.FindChildObject(gameObject, "panelProfile", "panelButtons", "Grid", "btnMailAll");

		if (go != null)
		{
			UIButton	uiBtn = go.GetComponent<UIButton>();

			if (uiBtn != null)
			{
				uiBtn.isEnabled = enabled;
			}
		}
	}


	public void	RefreshGetAllianceProfile( )
	{
		JSONObject data = new JSONObject();
		data.Add("allianceID", (double)mAllianceID);
		Network.sNetwork.Send("getAllianceProfile" , data, new Network.ActionCallback(CallbackGetAllianceProfile), gameObject);
	}

	void OnEnable()
	{
		UILocalize	lblTitle = Common.FindChildObject(Common.FindChildObject(UIMgrMenu.Instance.panelTopBar, "labelTitle"), "Label").GetComponent<UILocalize>();
		lblTitle.SetKey("1000");
	}

	void	LateUpdate()
	{
		if (tblCurrent != null && currentPanel == panelMembers)
		{
			tblCurrent.Reposition();
		}

		if (currentPanel == panelOverview)
		{
			tblOverview.Reposition();
		}
	}

	public override void OnChangePanel()
	{
		base.OnChangePanel();

		if (currentPanel == panelMembers)
		{
			OnClickTab1();
		}
		else if (currentPanel == panelBoard)
		{
			RequestBoardArticleList();
		}
	}

	public	void	RequestBoardArticleList()
	{
		JSONObject data = new JSONObject();
		data.Add("allianceID", mAllianceID);
		data.Add("nationCode", Localization.language);
		Network.sNetwork.Send("getAllianceBoardArticleList" , data, new Network.ActionCallback(CallbackGetAllianceBoardArticleList));
	}

	void CallbackGetAllianceBoardArticleList(JSONArray json)
	{
		int errno = json[0].Int;
		if (errno == 0)
		{
			GameObject		listAll = Common.FindChildObject(panelBoard, "list");
			listAll.GetComponent<UIScrollView>().enabled = true;
			Vector2			viewSize = listAll.GetComponent<UIPanel>().GetViewSize();
			int				viewSizeY = (int)viewSize.y;
			int				tableHeight = 0;

			GameObject		tblArticle =	Common.FindChildObject(panelBoard, "list" ,"UITable");	
			NGUITools.DestroyChildren(tblArticle.transform);
			JSONArray		articleList = json[1].Array;

			for (int i = 0; i < articleList.Length; ++i)
			{
				JSONArray		articleData = articleList[i].Array;
				GameObject		item = GameObject.Instantiate(KOSResources.sKOSResources.gameObjects[(int)KOSResources.GameObjectType.ITEM_MESSAGE]);
				ControlItemMessage		controlMessage = item.GetComponent<ControlItemMessage>();
				controlMessage.SetData(articleData);

				tableHeight += item.GetComponent<UIWidget>().height;

				item.GetComponent<UIWidget>().leftAnchor.target = Common.FindChildObject(panelBoard, "list").transform;
				item.GetComponent<UIWidget>().rightAnchor.target = Common.FindChildObject(panelBoard, "list").transform;
				item.GetComponent<UIWidget>().leftAnchor.absolute = 0;
				item.GetComponent<UIWidget>().rightAnchor.absolute = 0;
				
				item.transform.SetParent(tblArticle.transform, false);
			}
			if (tableHeight <= viewSizeY)
			{
				listAll.GetComponent<UIScrollView>().enabled = false;
			}
			else
			{
				listAll.GetComponent<UIScrollView>().enabled = true;
			}
			tblArticle.GetComponent<UITable>().repositionNow = true;
			GameObject		goNoArticle = Common.FindChildObject(panelBoard, "lblNoArticle");
			if (articleList.Length == 0)
			{
				goNoArticle.SetActive(true);
			}
			else 
			{
				goNoArticle.SetActive(false);
			}
		}
	}

	// function list -------------------------------------------------------------
	public void OnClickNation()
	{
		Debug.Log("OnClick_AllianceProfile_Nation");
	}

	public void CallbackGetAllianceProfile(JSONArray json)
	{
		int errno = (int)json[0].Number;
		if (errno == 0)
		{
			mAllianceInfo = json[1].Array;

			UILabel		lblName = Common.FindChildObject(gameObject, "panelProfile", "top", "lblName").GetComponent<UILabel>();
			UILabel		lblLeaderName = Common.FindChildObject(gameObject, "panelProfile", "top", "lblLeaderName").GetComponent<UILabel>();
			UILabel		lblPower = Common.FindChildObject(gameObject, "panelProfile", "top", "lblPower").GetComponent<UILabel>();
			UILabel		lblMemberNum = Common.FindChildObject(gameObject, "panelProfile", "top", "lblNumMembers").GetComponent<UILabel>();
			UISprite    logoSprite = Common.FindChildObject(gameObject, "panelProfile", "top", "iconAlliance").GetComponent<UISprite>();
			ItemFlag	nationFlag = Common.FindChildObject(gameObject, "panelProfile", "top", "iconNation").GetComponent<ItemFlag>();
			
			if (mAllianceInfo[6].Str == "ja")
			{
				mAllianceInfo[6].Str = "jp";
			}
			else if (mAllianceInfo[6].Str == "ko")
			{
				mAllianceInfo[6].Str = "kr";
			}

			nationFlag.Init(mAllianceInfo[6].Str, null);

			lblName.text = mAllianceInfo[1].Str;
			lblLeaderName.text = "[ " + mAllianceInfo[5].Str + " ]"+ mAllianceInfo[9].Str ;
			lblPower.text = Common.ConvertCommaNumber(mAllianceInfo[3].Long);
			lblMemberNum.text = Common.ConvertCommaNumber(mAllianceInfo[8].Int);
			logoSprite.spriteName = string.Format("m_{0:D4}", mAllianceInfo[7].Int);
			lblProfile.text = mAllianceInfo[2].Str;
			lblAllianceLevel.text = ScriptManager.sInstance.GetAllianceLevel(mAllianceInfo[3].Long, mAllianceInfo[8].Long).ToString();
		}
	}
		
    public void OnClickMailAll()
    {
        GameObject newMailWindow = UIMgrMenu.Instance.OpenPanel(Common.UI_ID.MAIL, 0, null, true);

        UIMgrMail uiMgr = newMailWindow.GetComponent<UIMgrMail>();
        uiMgr.mStartPanel = uiMgr.midWriteMail;
        uiMgr.Onvalidate();
        if (mAllianceInfo != null)
        {
            uiMgr.inputReceivers.value = mAllianceInfo[9].Str;
            uiMgr.mLockReceivers = true;
        }
    }
	public void	OnClickBoard()
	{
		ChangePanel(panelBoard, true);
		
	}
	public void	OnClickOverview()
	{
		JSONObject data = new JSONObject();
		data.Add("allianceID", (double)mAllianceID);
		Network.sNetwork.Send("getAllianceOverview" , data, new Network.ActionCallback(CallbackGetAllianceOverview));

		ChangePanel(panelOverview, true);
	}

	public void	OnClickMembers()
	{
		JSONObject data = new JSONObject();
		data.Add("allianceID", (double)mAllianceID);
		Network.sNetwork.Send("getAllianceMembers" , data, new Network.ActionCallback(CallbackGetMyAllianceMembers));

		ChangePanel(panelMembers, true);
	}

	void CallbackGetMyAllianceMembers(JSONArray json)
	{
		int errno = (int)json[0].Number;
		
		if (errno == 0)
		{
			mMyAllianceMembers	= json[1].Array;
			JSONArray	members	= json[1].Array;

			int	myAuth = 0;

			for (int i = 0; i < members.Length; ++i)
			{
				JSONArray	member		= members[i].Array;
				
				if (member[0].Long == GameData.sGameData.GetMyUID())
				{
					myAuth = member[3].Int;
					break;
				}
			}

			for (int i = 0; i < 4; ++i)
			{
				GameObject	go = panelClassList[i];
				GameObject	panelList = Common.FindChildObject(go, "panelList");
				NGUITools.DestroyChildren(panelList.transform);
			}

			for (int i = 0; i < members.Length; ++i)
			{
				JSONArray	member			= members[i].Array;
			
				string		member_name		= member[1].Str;
				long		kill_score		= member[2].Long;
				int			member_rank		= member[3].Int;
				long		last_visit		= member[4].Long;
				int			shogun_ability	= member[5].Int;

				JSONObject	shogunAbility	= ScriptManager.sInstance.GetShogunAbil(shogun_ability);
				GameObject	goClass = panelClassList[shogunAbility["Type"].Int - 1];
				GameObject	panelList = Common.FindChildObject(goClass, "panelList");

				GameObject	memberItem	= GameObject.Instantiate(KOSResources.sKOSResources.gameObjects[(int)KOSResources.GameObjectType.ITEM_ALLIANCE_MEMBER]);

				memberItem.GetComponent<UIWidget>().leftAnchor.target = transform;
				memberItem.GetComponent<UIWidget>().rightAnchor.target = transform;
				memberItem.GetComponent<UIWidget>().leftAnchor.absolute = 0;
				memberItem.GetComponent<UIWidget>().rightAnchor.absolute = 0;

				UISprite	shogunSprite = Common.FindChildObject(Common.FindChildObject(memberItem, "iconShogun"), "icon").GetComponent<UISprite>();
				GameObject	memberPanel	= Common.FindChildObject(memberItem, "panel");
				shogunSprite.spriteName = "shogun_face_" + shogun_ability;
				ControlItemAllianceMember	controlMember = memberItem.GetComponent<ControlItemAllianceMember>();
				controlMember.panelLeader.SetActive(false);
				controlMember.panelMember.SetActive(false);
				controlMember.panelAuth.SetActive(false);
				controlMember.mData = member;
				controlMember.AllianceId = mAllianceID;

				UILabel	lblName = Common.FindChildObject(memberPanel, "lblName").GetComponent<UILabel>();
				UILabel	lblPower = Common.FindChildObject(memberPanel, "lblPower").GetComponent<UILabel>();
				UILabel	lblRank = Common.FindChildObject(memberPanel, "lblRank").GetComponent<UILabel>();
				UILabel	lblLastVisit = Common.FindChildObject(memberPanel, "lblLastVisit").GetComponent<UILabel>();

				if (controlMember.panelLeader.activeSelf)
				{
					UIButton	btnPromote = Common.FindChildObject(controlMember.panelLeader, "btnPromote").GetComponent<UIButton>();
					if (myAuth > member_rank && member_rank < 5)
					{
						btnPromote.gameObject.SetActive(true);
					}
					else
					{
						btnPromote.gameObject.SetActive(false);
					}
				
					UIButton	btnDemote = Common.FindChildObject(controlMember.panelLeader, "btnDemote").GetComponent<UIButton>();
					if (myAuth > member_rank && member_rank > 1)
					{
						btnDemote.gameObject.SetActive(true);
					}
					else
					{
						btnDemote.gameObject.SetActive(false);
					}
				}
				else if (controlMember.panelMember.activeSelf)
				{
					UIButton	btnGift = Common.FindChildObject(controlMember.panelMember, "btnGift").GetComponent<UIButton>();
                    btnGift.gameObject.SetActive(true);
				}
				else if (controlMember.panelAuth != null)
				{
					UIButton	btnManage = Common.FindChildObject(controlMember.panelAuth, "btnManage").GetComponent<UIButton>();
					if (myAuth == 5)
					{
						btnManage.gameObject.SetActive(true);
					}
					else
					{
						btnManage.gameObject.SetActive(false);
					}
				}

				lblName.text = member_name;
				lblPower.text = Common.ConvertCommaNumber(kill_score);
				lblRank.text = Common.ConvertCommaNumber(member_rank);
				lblLastVisit.text = Common.ConvertLastVisitString(last_visit);

				memberItem.transform.SetParent(panelList.transform, false);
			}

			for (int i = 0; i < 4; ++i)
			{
				GameObject	go = panelClassList[i];
				GameObject	panelList = Common.FindChildObject(go, "panelList");
				UILabel		lblNum = Common.FindChildObject(go, "lblNum").GetComponent<UILabel>();
				lblNum.text = "(" + panelList.transform.childCount + ")";
				panelList.GetComponent<UIGrid>().enabled = true;
			}

			NGUITools.DestroyChildren(panelPowerList.transform);
			for (int i = 0; i < members.Length; ++i)
			{
				JSONArray	member			= members[i].Array;
			
				string		member_name		= member[1].Str;
				long		kill_score		= member[2].Long;
				int			member_rank		= member[3].Int;
				long		last_visit		= member[4].Long;
				int			shogun_ability	= member[5].Int;

				JSONObject	shogunAbility	= ScriptManager.sInstance.GetShogunAbil(shogun_ability);
				GameObject	goClass = panelPowerList;
				GameObject	panelList = goClass;
	
				GameObject	memberItem	= GameObject.Instantiate(KOSResources.sKOSResources.gameObjects[(int)KOSResources.GameObjectType.ITEM_ALLIANCE_MEMBER]);

				memberItem.GetComponent<UIWidget>().leftAnchor.target = transform;
				memberItem.GetComponent<UIWidget>().rightAnchor.target = transform;
				memberItem.GetComponent<UIWidget>().leftAnchor.absolute = 0;
				memberItem.GetComponent<UIWidget>().rightAnchor.absolute = 0;

				UISprite	shogunSprite = Common.FindChildObject(Common.FindChildObject(memberItem, "iconShogun"), "icon").GetComponent<UISprite>();
				GameObject	memberPanel	= Common.FindChildObject(memberItem, "panel");
				shogunSprite.spriteName = "shogun_face_" + shogun_ability;
				ControlItemAllianceMember	controlMember = memberItem.GetComponent<ControlItemAllianceMember>();
				controlMember.panelLeader.SetActive(false);
				controlMember.panelMember.SetActive(false);
				controlMember.panelAuth.SetActive(false);
				controlMember.mData = member;
				controlMember.AllianceId = mAllianceID;

				UILabel	lblName = Common.FindChildObject(memberPanel, "lblName").GetComponent<UILabel>();
				UILabel	lblPower = Common.FindChildObject(memberPanel, "lblPower").GetComponent<UILabel>();
				UILabel	lblRank = Common.FindChildObject(memberPanel, "lblRank").GetComponent<UILabel>();
				UILabel	lblLastVisit = Common.FindChildObject(memberPanel, "lblLastVisit").GetComponent<UILabel>();

				if (controlMember.panelLeader.activeSelf)
				{
					UIButton	btnPromote = Common.FindChildObject(controlMember.panelLeader, "btnPromote").GetComponent<UIButton>();
					if (myAuth > member_rank && member_rank < 5)
					{
						btnPromote.gameObject.SetActive(true);
					}
					else
					{
						btnPromote.gameObject.SetActive(false);
					}
				
					UIButton	btnDemote = Common.FindChildObject(controlMember.panelLeader, "btnDemote").GetComponent<UIButton>();
					if (myAuth > member_rank && member_rank > 1)
					{
						btnDemote.gameObject.SetActive(true);
					}
					else
					{
						btnDemote.gameObject.SetActive(false);
					}
				}
				else if (controlMember.panelMember.activeSelf)
				{
					UIButton	btnGift = Common.FindChildObject(controlMember.panelMember, "btnGift").GetComponent<UIButton>();
                    btnGift.gameObject.SetActive(true);
				}
				else if (controlMember.panelAuth != null)
				{
					UIButton	btnManage = Common.FindChildObject(controlMember.panelAuth, "btnManage").GetComponent<UIButton>();
					if (myAuth == 5)
					{
						btnManage.gameObject.SetActive(true);
					}
					else
					{
						btnManage.gameObject.SetActive(false);
					}
				}

				lblName.text = member_name;
				lblPower.text = Common.ConvertCommaNumber(kill_score);
				lblRank.text = Common.ConvertCommaNumber(member_rank);
				lblLastVisit.text = Common.ConvertLastVisitString(last_visit);

				memberItem.transform.SetParent(panelList.transform, false);
			}

			for (int i = 5; i >= 1; --i)
			{
				GameObject	go = panelRankList[i - 1];
				UILabel		lblNum = Common.FindChildObject(go, "lblNum").GetComponent<UILabel>();
				GameObject	panelList = Common.FindChildObject(go, "panelList");
				NGUITools.DestroyChildren(panelList.transform);

				int			memberCount = 0;

				for (int j = 0; j < members.Length; ++j)
				{
					JSONArray	member			= members[j].Array;
			
					string		member_name		= member[1].Str;
					long		kill_score		= member[2].Long;
					int			member_rank		= member[3].Int;
					long		last_visit		= member[4].Long;
					int			shogun_ability	= member[5].Int;
					if (member_rank == i)
					{
						GameObject	memberItem	= GameObject.Instantiate(KOSResources.sKOSResources.gameObjects[(int)KOSResources.GameObjectType.ITEM_ALLIANCE_MEMBER]);

						memberItem.GetComponent<UIWidget>().leftAnchor.target = transform;
						memberItem.GetComponent<UIWidget>().rightAnchor.target = transform;
						memberItem.GetComponent<UIWidget>().leftAnchor.absolute = 0;
						memberItem.GetComponent<UIWidget>().rightAnchor.absolute = 0;

						UISprite	shogunSprite = Common.FindChildObject(Common.FindChildObject(memberItem, "iconShogun"), "icon").GetComponent<UISprite>();
						GameObject	memberPanel	= Common.FindChildObject(memberItem, "panel");
						shogunSprite.spriteName = "shogun_face_" + shogun_ability;
						ControlItemAllianceMember	controlMember = memberItem.GetComponent<ControlItemAllianceMember>();
						controlMember.panelLeader.SetActive(false);
						controlMember.panelMember.SetActive(false);
						controlMember.panelAuth.SetActive(false);
						controlMember.mData = member;
						controlMember.AllianceId = mAllianceID;

						UILabel	lblName = Common.FindChildObject(memberPanel, "lblName").GetComponent<UILabel>();
						UILabel	lblPower = Common.FindChildObject(memberPanel, "lblPower").GetComponent<UILabel>();
						UILabel	lblRank = Common.FindChildObject(memberPanel, "lblRank").GetComponent<UILabel>();
						UILabel	lblLastVisit = Common.FindChildObject(memberPanel, "lblLastVisit").GetComponent<UILabel>();

						if (controlMember.panelLeader.activeSelf)
						{
							UIButton	btnPromote = Common.FindChildObject(controlMember.panelLeader, "btnPromote").GetComponent<UIButton>();
							if (myAuth > member_rank && member_rank < 5)
							{
								btnPromote.gameObject.SetActive(true);
							}
							else
							{
								btnPromote.gameObject.SetActive(false);
							}
				
							UIButton	btnDemote = Common.FindChildObject(controlMember.panelLeader, "btnDemote").GetComponent<UIButton>();
							if (myAuth > member_rank && member_rank > 1)
							{
								btnDemote.gameObject.SetActive(true);
							}
							else
							{
								btnDemote.gameObject.SetActive(false);
							}
						}
						else if (controlMember.panelMember.activeSelf)
						{
							UIButton	btnGift = Common.FindChildObject(controlMember.panelMember, "btnGift").GetComponent<UIButton>();
							btnGift.gameObject.SetActive(true);
						}
						else if (controlMember.panelAuth != null)
						{
							UIButton	btnManage = Common.FindChildObject(controlMember.panelAuth, "btnManage").GetComponent<UIButton>();
							if (myAuth == 5)
							{
								btnManage.gameObject.SetActive(true);
							}
							else
							{
								btnManage.gameObject.SetActive(false);
							}
						}

						lblName.text = member_name;
						lblPower.text = Common.ConvertCommaNumber(kill_score);
						lblRank.text = Common.ConvertCommaNumber(member_rank);
						lblLastVisit.text = Common.ConvertLastVisitString(last_visit);

						memberItem.transform.SetParent(panelList.transform, false);
						
						++memberCount;
					}
					
					panelList.GetComponent<UIGrid>().enabled = true;
				}

				lblNum.text = "(" + memberCount + ")";
			}
		}
	}

	public	void	OnClickTab1( )
	{
		tblCurrent = Common.FindChildObject(panelMembers, "list1" ,"Table").GetComponent<UITable>();

		btnMemberTab1.GetComponent<UISprite>().spriteName = "034_btnTap1";
		btnMemberTab1.normalSprite = "034_btnTap1";
		btnMemberTab2.GetComponent<UISprite>().spriteName = "033_btnTap2";
		btnMemberTab2.normalSprite = "033_btnTap2";
		btnMemberTab3.GetComponent<UISprite>().spriteName = "033_btnTap2";
		btnMemberTab3.normalSprite = "033_btnTap2";

		panelMemberList1.SetActive(true);
		panelMemberList2.SetActive(false);
		panelMemberList3.SetActive(false);
	}

	public	void	OnClickTab2( )
	{
		tblCurrent = null;

		btnMemberTab1.GetComponent<UISprite>().spriteName = "033_btnTap2";
		btnMemberTab1.normalSprite = "033_btnTap2";
		btnMemberTab2.GetComponent<UISprite>().spriteName = "034_btnTap1";
		btnMemberTab2.normalSprite = "034_btnTap1";
		btnMemberTab3.GetComponent<UISprite>().spriteName = "033_btnTap2";
		btnMemberTab3.normalSprite = "033_btnTap2";

		panelMemberList1.SetActive(false);
		panelMemberList2.SetActive(true);
		panelMemberList3.SetActive(false);
	}

	public	void	OnClickTab3( )
	{
		tblCurrent = Common.FindChildObject(panelMembers, "list3" ,"Table").GetComponent<UITable>();

		btnMemberTab1.GetComponent<UISprite>().spriteName = "033_btnTap2";
		btnMemberTab1.normalSprite = "033_btnTap2";
		btnMemberTab2.GetComponent<UISprite>().spriteName = "033_btnTap2";
		btnMemberTab2.normalSprite = "033_btnTap2";
		btnMemberTab3.GetComponent<UISprite>().spriteName = "034_btnTap1";
		btnMemberTab3.normalSprite = "034_btnTap1";

		panelMemberList1.SetActive(false);
		panelMemberList2.SetActive(false);
		panelMemberList3.SetActive(true);
	}
	public void	OnClickAllianceRank( GameObject go )
	{
		if ( go.name == "panelRank5")
		{
			isOnOff[4] = !isOnOff[4];
		}
		else if ( go.name == "panelRank4")
		{
			isOnOff[3] = !isOnOff[3];
		}
		else if ( go.name == "panelRank3")
		{
			isOnOff[2] = !isOnOff[2];
		}
		else if ( go.name == "panelRank2")
		{
			isOnOff[1] = !isOnOff[1];
		}
		else if ( go.name == "panelRank1")
		{
			isOnOff[0] = !isOnOff[0];
		}
			JSONArray	members	= mMyAllianceMembers;

		for (int i = 5; i >= 1; --i)
		{
			GameObject	obj = panelRankList[i - 1];
			GameObject	objList = Common.FindChildObject(obj, "panelList");
			if ( isOnOff[i-1] == true )
			{
				objList.SetActive(true);
			}
			else
			{
				objList.SetActive(false);
			}
		}
	}

	public void	OnClickAllianceClass( GameObject go )
	{
		if ( go.name == "panelInfantry")
		{
		isOnOffByClass[0] = !isOnOffByClass[0];
		}
		else if ( go.name == "panelArchery")
		{
			isOnOffByClass[1] = !isOnOffByClass[1];
		}
		else if ( go.name == "panelCavalry")
		{
			isOnOffByClass[2] = !isOnOffByClass[2];
		}
		else if ( go.name == "panelAssassin")
		{
			isOnOffByClass[3] = !isOnOffByClass[3];
		}

		JSONArray	members	= mMyAllianceMembers;

		for (int i = 0; i < 4; ++i)
		{
			GameObject	obj = panelClassList[i];
			GameObject	objList = Common.FindChildObject(obj, "panelList");
			if ( isOnOffByClass[i] == true )
			{
				objList.SetActive(true);
			}
			else
			{
				objList.SetActive(false);
			}
		}
	}

	void	CallbackGetAllianceOverview( JSONArray json )
	{
		int errno = (int)json[0].Number;
		
		if (errno == 0)
		{
			NGUITools.DestroyChildren(tblOverview.transform);
			JSONArray info = json[1].Array;
			int[]	textKeys = new int[]  { 2030, 1010, 1006, 1001, 
				34, 35, 46, 47, 3163, 3164, 
				44, 45, 2622, 2616, 3165, 
				3170, 3171, 3166, 
				3167, 3168, 3169, 
				3172, 3173, 3174, 3175, 3176, 3177, 3178, 3179, 3180, 
				3181, 3182, 3183, 3184, 3185, 
				78,
                86 };
			
			for (int i = 0; i < info.Length; ++i)
			{
				if (i == 9
				    || (i >= 21 && i <= 28))
				{
					continue;
				}

				int			textKey = textKeys[i];

				GameObject	obj = GameObject.Instantiate(KOSResources.sKOSResources.gameObjects[(int)KOSResources.GameObjectType.ITEM_PROFILE]);
				obj.name = i.ToString();
				RectTransform	rTransform = obj.GetComponent<RectTransform>();
				
				obj.transform.SetParent(tblOverview.transform, false);
				
				obj.GetComponent<UIWidget>().leftAnchor.target = Common.FindChildObject(panelBoard, "list").transform;
				obj.GetComponent<UIWidget>().rightAnchor.target = Common.FindChildObject(panelBoard, "list").transform;
				obj.GetComponent<UIWidget>().leftAnchor.absolute = 0;
				obj.GetComponent<UIWidget>().rightAnchor.absolute = 0;
				
				ItemProfile	itemProfile = obj.GetComponent<ItemProfile>();

				int			infoIndex = i;
				if (i < 9)
				{
					infoIndex--;
				}

				switch (i)
				{
				case 0:
					itemProfile.SetInfo(textKey, ScriptManager.sInstance.GetAllianceLevel(info[0].Long, info[1].Long).ToString());
					break;
					
				case 1:
					itemProfile.SetInfo(textKey, Common.ConvertCommaNumber(info[0].Long));
					break;
				case 2:
					itemProfile.SetInfo(textKey, Common.ConvertCommaNumber(info[1].Int));
					break;
				case 3:
					itemProfile.SetInfo(textKey, "Lv." + ScriptManager.sInstance.GetAllianceGiftLevel(info[2].Long));
					break;
                case 13:
                case 15:
                case 17:
                case 19:
                    itemProfile.SetInfo(textKey, Common.ConvertSecToTimeString(info[infoIndex].Long, Common.CONVERT_SEC_TYPE.TYPE1));
                    break;

				default:
					itemProfile.SetInfo(textKey, Common.ConvertCommaNumber(info[infoIndex].Long));
					break;
				}
			}
		}
	}

	public void OnClickMessageBoardWrite(GameObject go)
	{
		if (go.name == "btnWrite")
		{
			ChangePanel(panelBoardWrite, true);
		}
		else if (go.name == "btnSendMsg")
		{
			JSONObject data = new JSONObject();
			string content = ipArticleContent.value;
			content = content.Replace("\r", "\\r");
			content = content.Replace("\n", "\\n");

			data.Add("content", content);
			data.Add("nationCode", Localization.language);
			data.Add("allianceID", mAllianceID);
			Network.sNetwork.Send("writeAllianceBoardArticle" , data, new Network.ActionCallback(CallbackWriteBoardArticle));
		}
	}
	void CallbackWriteBoardArticle(JSONArray json)
	{
		int errno = json[0].Int;
		if (errno == 0)
		{
			OnBack();
		}
	}
}
