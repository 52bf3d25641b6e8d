/*
 * Fills a popup about another player's kingdom from the JSON array in mParam3 when Start runs, and
 * routes its buttons to UIMgrMenu or the network. Start compares the UID at index 9 with the
 * player's own and sets isMine, which later decides button states, the background size and what
 * the profile and bookmark handlers do. A privacy flag at index 11 masks the details when it is 2
 * and blocks attacks when it is 1. Index 15 holds the royal book list, drawn as rows from
 * goPrefab[0] into panelRoyalBookTbl.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIPopUpOtherKingdom : UIPopUpRoot
{
	/// <summary>
	/// Set in Start from param[9]; OnClickProfile and OnClickInvite pass it on, so both rely on
	/// Start having run.
	/// </summary>
	private long mUID;
	public GameObject btnAllianceInvite;
	public GameObject btnAllianceAttack;
	public UIButton btnProfile;

	public GameObject[] goPrefab;
	public GameObject panelRoyalBook;
	public UITable panelRoyalBookTbl;
	public GameObject royalBookMenu;

	/// <summary>
	/// True when the shown kingdom belongs to the local player; set only in Start.
	/// </summary>
	bool isMine = false;
	
	// Use this for initialization
	void Start ()
	{
		Boomlagoon.JSON.JSONArray param = mParam3;
		mUID = param[9].Long;
		int privateFlag = param [11].Int;

		// 자기자신인지 확인
		if(mUID == GameData.sGameData.GetMyUID())
		{
			isMine = true;
		}
		else
		{
			isMine = false;
		}

		Debug.Log("mUID ="+mUID);
		Debug.Log("isMine ="+isMine);

		string kingdomName = param[1].Str;
		string dispName = kingdomName;

		string allianceName = param[10].Str;		
		// For other players the invite button shows only when they have no alliance name; for your
		// own kingdom it is left as it is.
		if(allianceName != string.Empty)
		{
			dispName = "[ " + allianceName + " ]" + kingdomName;
			if(!isMine)	btnAllianceInvite.SetActive(false);
		}
		else if(!isMine)
			btnAllianceInvite.SetActive(true);
		
		// Runs after the name check, so having no alliance yourself hides the invite button in
		// every case.
		if(GameData.sGameData.GetMyAllianceID() == 0 && btnAllianceInvite != null) // 내가 가입된 연맹이 없는 경우			
			btnAllianceInvite.SetActive(false);

		ShogunIconCard shogunIconCard = Common.FindChildObject(gameObject, new string[]{"midFrame", "ShogunIconCard"}).GetComponent<ShogunIconCard>();
		shogunIconCard.SetShogunCode(param[4].Int);


		ItemFlag itemFlag = Common.FindChildObject(gameObject, new string[]{"topFrame", "iconFlag"}).GetComponent<ItemFlag>();
		itemFlag.Init(param[8].Str, null);

		UILabel lblName = Common.FindChildObject(gameObject, new string[]{"topFrame", "lblName"}).GetComponent<UILabel>();
		lblName.text = dispName;

		// Slot 5 of the shared current tile gets the bare kingdom name, without the alliance
		// prefix.
		GameData.sGameData.currentFieldTile[5] = kingdomName;

		UISprite iconAlliance = Common.FindChildObject(gameObject, new string[]{"topFrame", "iconALMark"}).GetComponent<UISprite>();
		// The sprite name pads the mark code to four digits: code 7 gives m_0007.
		iconAlliance.spriteName = string.Format("m_{0:D4}",param[13].Int);

		UILabel lblAlliance = Common.FindChildObject(gameObject, new string[]{"midFrame", "lblAlliance"}).GetComponent<UILabel>();
		lblAlliance.text = param[12].Str;

		UILabel lblPower = Common.FindChildObject(gameObject, new string[]{"midFrame", "lblPower"}).GetComponent<UILabel>();
		// Flag 2 on someone else's kingdom masks power, name and alliance with question marks and
		// turns off the profile button, flag, shogun card collider, alliance mark and invite
		// button.
		if(!isMine && privateFlag == 2)
		{
			lblPower.text 			= "?????";
			if(btnProfile != null) btnProfile.isEnabled = false;
			itemFlag.gameObject.SetActive(false);
			shogunIconCard.GetComponent<BoxCollider>().enabled = false;
			iconAlliance.gameObject.SetActive(false);
			lblAlliance.text 			= "?????";
			lblName.text 			= "?????";
			if(btnAllianceInvite != null) btnAllianceInvite.SetActive(false);
		}
		else
		{
			lblPower.text = Common.ConvertCommaNumber(param[3].Long);
			itemFlag.gameObject.SetActive(true);
			shogunIconCard.GetComponent<BoxCollider>().enabled = true;
			iconAlliance.gameObject.SetActive(true);
		}
		UILabel lblLocation = Common.FindChildObject(gameObject, new string[]{"midFrame", "lblLocation"}).GetComponent<UILabel>();
		lblLocation.text = Common.ConvertLocation(param[5].Int, param[6].Int, param[7].Int);

		if(!isMine)
		{
			UIButton btnAlliance = Common.FindChildObject(gameObject, new string[]{"contentFrame", "btnAlliance"}).GetComponent<UIButton>();
			if(GameData.sGameData.GetMyAllianceID() == 0)
			{
				// 내가 연맹이 없는경우
				btnAlliance.isEnabled = false;								
			}
			else
			{
				btnAlliance.isEnabled = true;				
			}
		}

		GameObject bg = Common.FindChildObject(gameObject, new string[]{"bgFrame", "bg"});
		Boomlagoon.JSON.JSONArray royalbook = param[15].Array;
		long myKingdomID = GameData.sGameData.GetMyKingdomID();
		bool isMyKingdomInBook = false;

		// isMyKingdomInBook becomes true if any entry's index 4 equals the player's kingdom ID.
		for(int i=0; i<royalbook.Length; i++)
		{
			Boomlagoon.JSON.JSONArray bookinfo = royalbook[i].Array;
			if(bookinfo[4] != null && bookinfo[4].Long == myKingdomID)
			{
				isMyKingdomInBook = true;
			}
		}

		int myShogun = (int)GameData.sGameData.GetMyShogunClass();
		int chkOtherShogunAbility = GameData.sGameData.GetBooster(Common.ABILITY_CODE.WT_23);


		// From here the value is 1, so the tests against 0 below fail: the panel hides only when
		// the book is empty, and every entry gets a row.
		chkOtherShogunAbility = 1;


		// 상대방의 로얄북 정보가 없다면
		if(!isMyKingdomInBook && chkOtherShogunAbility == 0 ||
		   royalbook.Length == 0)
		{
			// Hidden panel: background top -490 and bottom 580, or 700 on your own kingdom; shown
			// panel: top -290 and bottom 320, or 440 on your own kingdom.
			panelRoyalBook.SetActive(false);
			if(!isMine)
			{
				bg.GetComponent<UIWidget>().bottomAnchor.absolute = 580;
				bg.GetComponent<UIWidget>().topAnchor.absolute = -490;
			}
			else
			{
				bg.GetComponent<UIWidget>().bottomAnchor.absolute = 700;
				bg.GetComponent<UIWidget>().topAnchor.absolute = -490;
			}
		}
		else
		{
			panelRoyalBook.SetActive(true);
			if(!isMine)
			{
				bg.GetComponent<UIWidget>().bottomAnchor.absolute = 320;
				bg.GetComponent<UIWidget>().topAnchor.absolute = -290;
			}
			else
			{
				bg.GetComponent<UIWidget>().bottomAnchor.absolute = 440;
				bg.GetComponent<UIWidget>().topAnchor.absolute = -290;
			}
			
			// The loop runs at least six times but makes rows only for real entries: 3 entries
			// give 6 passes and 3 rows, 8 entries give 8 passes and 8 rows.
			int royalstep = 6;

			if(royalbook.Length < 6)
			{
				royalstep = 6;
			}
			else
			{
				royalstep = royalbook.Length;
			}

			for(int i=0; i<royalstep; i++)
			{
				if(i < royalbook.Length)
				{
					Boomlagoon.JSON.JSONArray bookinfo = royalbook[i].Array;

					if(chkOtherShogunAbility == 0 && bookinfo[4].Long != myKingdomID)
					{
						continue;
					}

					GameObject royalBookObj =  Instantiate(goPrefab[0]);


					royalBookObj.transform.SetParent(panelRoyalBookTbl.transform, false);
					UILabel memberName = Common.FindChildObject(royalBookObj, "lblName").GetComponent<UILabel>();
					UILabel memberLevel = Common.FindChildObject(royalBookObj, "lblLevel").GetComponent<UILabel>();
					UILabel memberType = Common.FindChildObject(royalBookObj, "lblClass").GetComponent<UILabel>();

					// An alliance name at index 1 is shown in brackets before the name at index 0.
					if(bookinfo[1].Str != string.Empty)
					{
						memberName.text = "[ " + bookinfo[1].Str + " ]" + bookinfo[0].Str;
					}
					else
					{
						memberName.text = bookinfo[0].Str;
					}

					memberLevel.text = "Lv." + bookinfo[2].Int;

					Boomlagoon.JSON.JSONObject shogunTable = ScriptManager.sInstance.GetShogunAbil(bookinfo[3].Int);
					// The class label's localization key is 297 plus the Type from the shogun
					// ability row for index 3, so Type 2 uses key 299.
					memberType.text = Localization.Get((297 + shogunTable["Type"].Int).ToString());
				}
			}		
		}

		// 연맹리콜에필요한 것이 건설되어 있는지 확인
		if( GameData.sGameData.GetBuildingLevel(Common.BUILDING_CODE.HALLOFWAR) == 0 )
		{
			// Without a hall of war building the alliance attack button is disabled.
			if(btnAllianceAttack != null)
				btnAllianceAttack.GetComponent<UIButton>().isEnabled = false;
		}
	}

	// Update is called once per frame
	void Update ()
	{

	}

	public void OnClickAddBookmark()
	{
		OnClose();
		
		Boomlagoon.JSON.JSONArray param = mParam3;
		int privateFlag = param [11].Int;
		// OnClose runs first; the same privacy test as Start picks the HideName favorite call for
		// a masked kingdom.
		if(!isMine && privateFlag == 2)
		{
			UIMgrMenu.Instance.OnClickAddFavoriteHideName();
		}
		else
		{
			UIMgrMenu.Instance.OnClickAddFavorite();
		}
	}

	public void OnClickAttack()
	{
		Boomlagoon.JSON.JSONArray param = mParam3;
		int privateFlag = param [11].Int;
		// Flag 1 shows a message and returns before OnClose, so the popup stays open.
		if(privateFlag == 1)		
		{
			UIMgrMenu.Instance.AddInfoPopUp(Localization.Get("2519"), string.Empty, null); // 인기척이 안 느껴져!?
			return;
		}
		else
			UIMgrMenu.Instance.OnClickAttack();
		OnClose();
	}
	

	public void OnClickEnter()
	{
		UIMgrMenu.Instance.OnClickEmpireMap();
		OnClose();
	}
	
	public void OnClickRallyAttack()
	{
		Boomlagoon.JSON.JSONArray param = mParam3;
		int privateFlag = param [11].Int;
		if(privateFlag == 1)		
		{
			UIMgrMenu.Instance.AddInfoPopUp(Localization.Get("2519"), string.Empty, null); // 인기척이 안 느껴져!?
			return;
		}
		else
		{
			List<CommonData.MarchInfo> marchList = UIMgrMenu.Instance.mMyMarchList;
			int marchCnt = marchList.Count;
			
			for(int i=0; i<marchCnt; i++)
			{
				CommonData.MarchInfo marchInfo = marchList[i];
				// A rally march already aimed at the kingdom ID in param[0] blocks a new one and
				// leaves the popup open.
				if(marchInfo.mMarchType == Common.MARCH_TYPE.MARCH_TYPE_RALLY && marchInfo.mToKingdomID == param [0].Long)
				{
					UIMgrMenu.Instance.AddInfoPopUp(Localization.Get("3121"), string.Empty, null); // 이미 던전에 공격부대가 출전되어 있습니다.
					return;
				}
			}		

			UIMgrMenu.Instance.OnClickViewOtherAlliance();
		}
		OnClose();
	}
	
	public void OnClickScout()
	{
		UIMgrMenu.Instance.OnClickScout();
		OnClose();
	}

	public void OnClickProfile()
	{
		GameObject go = UIMgrMenu.Instance.OpenPanel(Common.UI_ID.PROFILE, 0, null, true);

		// Only another player's kingdom sets mUID on the opened profile panel.
		if(!isMine)
		{
			UIMgrProfile uiMgrProfile = go.GetComponent<UIMgrProfile>();
			uiMgrProfile.mUID = mUID;
		}
	}

	public void OnClickAllianceProfile()
	{
		Boomlagoon.JSON.JSONArray param = mParam3;

		long allianceID = param[14].Long;

		// With an ID of 0 at index 14 no panel opens.
		if(allianceID == 0)
			return;

		GameObject go = UIMgrMenu.Instance.OpenPanel(Common.UI_ID.PANEL_ALLIANCE_PROFILE, 0, null, true);
		
		UIMgrAllianceProfile uiMgrAllianceProfile = go.GetComponent<UIMgrAllianceProfile>();
		uiMgrAllianceProfile.mAllianceID = allianceID;
	}

	public void OnClickInvite(GameObject go)
	{
		Boomlagoon.JSON.JSONObject jsonData = new Boomlagoon.JSON.JSONObject();
		jsonData.Add("uid", mUID);
		Network.sNetwork.Send("inviteUserToAlliance", jsonData, CallbackInviteUserToAlliance, null, true, true, false);
	}
	
	public void CallbackInviteUserToAlliance(Boomlagoon.JSON.JSONArray json)
	{
		// Result 0 hides the invite button and shows a confirmation, result 1 shows another
		// message, and any other result does nothing.
		int result = (int)json[0].Number;
		if(result == 0)
		{
			btnAllianceInvite.SetActive(false);
			UIMgrMenu.Instance.AddInfoPopUp(Localization.Get("1036"), string.Empty, null);
		}
		else if(result == 1)
		{
			UIMgrMenu.Instance.AddInfoPopUp(Localization.Get("4431"), string.Empty, null);
		}
	}
}
