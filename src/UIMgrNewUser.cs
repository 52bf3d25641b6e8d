/*
 * Runs the new-user signup as a chain of panels: terms or privacy text, kingdom name entry and
 * check, country, class, then a shogun carousel with skin choice, and finally a login request that
 * creates the kingdom. Each handler moves the flow forward with ChangePanel. OnChangePanel rebinds
 * uiCenter and panelShogunList whenever a shogun panel becomes current, and Update reads the
 * centered card each frame to sync the paging dots, arrows and card highlight. Class, shogun code
 * and skin are copied into GameData.sGameData as they change. A successful login stores the reply,
 * registers the Helpshift id and then loads the loading scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Boomlagoon.JSON;
using GUIAnimatorNS;
using System;
using AssetBundles;

public class UIMgrNewUser : UIMgrRoot 
{
	/// <summary>
	/// Set in Start and cleared in OnClickBack.
	/// </summary>
	public static UIMgrNewUser sInstance = null;
	/// <summary>
	/// Code of the centered shogun card, taken from its param1; it also indexes sprPaging, so it
	/// must stay within 0..23 as filled in Start.
	/// </summary>
	public int mSelectedShogunCode = 0;
	public Common.CLASS_CODE mClassCode = Common.CLASS_CODE.INFANTRY;
	public string mSelectKingdomName;
	/// <summary>
	/// Skin number 1..4 set by OnClickSkin; the default 2 matches the btnSkin2 button that
	/// OnChangePanel presses.
	/// </summary>
	public int mSelectedSkin = 2;
	public UIInput mSelectInputName;

	public GameObject panelTerms;
	public GameObject panelKingdomName;
	public GameObject panelSelectCountry;
	public GameObject panelPrologue;
	public GameObject panelSelectClass;
	public GameObject panelSelectShogun1;					
	public GameObject panelSelectShogun2;					
	public GameObject panelSelectShogun3;					
	public GameObject panelSelectShogun4;					
	public GameObject panelShogunList;

	[SerializeField]
	GameObject		goUiConfirmPopUp;

	public UICenterOnChild uiCenter;
	public UIButton btnTerms;
	public UIButton btnPrivacy;

	/// <summary>
	/// Guards OnClickOK so repeated confirms send only one create-kingdom login; it is never reset.
	/// </summary>
	private bool isAlreadySent = false;

	public UISprite iconCheckClass1;
	public UISprite iconCheckClass2;
	public UISprite iconCheckClass3;
	public UISprite iconCheckClass4;
	public GameObject goFlag;
	private UIMgrSelectCountry selectCountry;

	/// <summary>
	/// Paging dots p1..p24 in order, so index i holds "p"+(i+1) and lines up with card code i.
	/// </summary>
	public List<UISprite> sprPaging = new List<UISprite>();
	[SerializeField]
	UIScrollView termScrollView;
	[SerializeField]
	UILocalize localizeTerm;
	[SerializeField]
	UILabel	lblTerm1;
	[SerializeField]
	UILabel	lblTerm2;
	
	/// <summary>
	/// Asset names of the four class preview images; index i pairs with shogunSprite[i] in Start
	/// and OnDestroy, so both lists must keep the same order and at least this length.
	/// </summary>
	readonly List<string> loadNameList = new List<string>(){"shogun_3_2_1","shogun_11_2_1","shogun_2_2_1","shogun_17_2_1"};

	[SerializeField]
	List<UI2DSprite> shogunSprite = new List<UI2DSprite>();

	void Start()
	{
		sInstance = this;
		mSelectedSkin = 2;
		GameData.sGameData.mSelectedShogunSkin = mSelectedSkin;
		// Shows the terms text and marks its tab before the terms panel is made current.
		OnClickTerms();
		ChangePanel(panelTerms);

		// Collects 24 dots; each of p1..p24 must exist under this object or GetComponent is called
		// on a missing transform.
		for( int i = 1; i < 25; ++i )
		{
			string pPageName = "p" + i;
			UISprite pSprite = Common.FindTransform( transform , pPageName ).GetComponent<UISprite>();
			this.sprPaging.Add(pSprite);
		}

		SoundManager.sInstance.ChangeState(SoundManager.STATE.NORMAL);

		// One coroutine per image, so the images can arrive in any order.
		for( int i = 0 ; i < loadNameList.Count ; i++ )
			StartCoroutine( LoadSelectClassShogunImage( loadNameList[i], shogunSprite[i] ) );
	}

	void Update()
	{
		// Nothing to sync until OnChangePanel has bound uiCenter to a shogun panel and a card is
		// centered.
		if( uiCenter.centeredObject == null )
			return;

		ShougunCard card = uiCenter.centeredObject.GetComponent<ShougunCard>();
		int code = card.param1;
		// Reacts only when the centered card changes: moving from code 3 to 4 sets dot p4 white
		// and p5 black.
		if( mSelectedShogunCode != code )
		{
			this.sprPaging[this.mSelectedShogunCode].spriteName = "dot_white";
			this.sprPaging[code].spriteName = "dot_black";
			this.mSelectedShogunCode = code;
			GameData.sGameData.mSelectedShogunCode = this.mSelectedShogunCode;

			GameObject gridPaging = Common.FindChildObject(this.currentPanel, "panelPaging", "Grid");
			GameObject panelShogunLists = Common.FindChildObject(this.currentPanel, "panelShoguns", "panelShogunList");
			GameObject arrowLeft = Common.FindChildObject(this.currentPanel, "panelArrow", "iconArrowL");
			GameObject arrowRight = Common.FindChildObject(this.currentPanel, "panelArrow", "iconArrowR");
			arrowLeft.SetActive(true);
			arrowRight.SetActive(true);
			// The current dot is found by name: as the grid's first child the left arrow hides, as
			// its last child the right arrow hides; with one child only the left hides, since the
			// else-if is skipped.
			for (int i = 0; i < gridPaging.transform.childCount; i++) 
			{
				if(gridPaging.transform.GetChild(i).name == this.sprPaging[code].name)
				{
					if(i == 0)
					{
						arrowLeft.SetActive(false);
					}
					else if(i == gridPaging.transform.childCount - 1)
					{
						arrowRight.SetActive(false);
					}
				}
			}

			// Cards are named s1, s2 and so on; the one named "s"+(code+1) is drawn fully opaque
			// and every other card at alpha 120 of 255.
			for(int j = 0 ; j < panelShogunLists.transform.childCount ; j++)
			{
				GameObject go = panelShogunLists.transform.GetChild(j).gameObject;
				if(go.name == ("s" + (code + 1)))
				{
					go.GetComponent<UI2DSprite>().color = new Color32(255,255,255,255);
				}
				else
				{
					go.GetComponent<UI2DSprite>().color = new Color32(255,255,255,120);
				}
			}
		}
	}

	IEnumerator LoadSelectClassShogunImage(string loadName , UI2DSprite sprite)
	{
		// LoadSpriteAsync is run as a nested coroutine; once it finishes, its Current holds the
		// loaded Sprite, which is cast and assigned.
		IEnumerator spriteLoad = LoadAssetManager.Instance.LoadSpriteAsync("shogun/" + loadName, loadName, true);
		yield return StartCoroutine(spriteLoad);
		sprite.sprite = (Sprite)spriteLoad.Current;
	}

	public void OnClickTerms()
	{
		// Swapping the two tab sprites marks the terms tab as selected.
		btnTerms.normalSprite = "034_btnTap1";
		btnPrivacy.normalSprite = "033_btnTap2";

		UIScrollView myUIScrollView = Common.FindChildObject(this.gameObject, "panelTerms", "panelText", "Scroll View").GetComponent<UIScrollView>();
		myUIScrollView.ResetPosition();

		// Terms and privacy share one UILocalize label; the key picks which text it shows.
		localizeTerm.SetKey("4695");

		string language = Localization.language;
		// The two extra term labels are shown only when the language is "en".
		if(language != "en")
		{
			lblTerm1.gameObject.SetActive(false);
			lblTerm2.gameObject.SetActive(false);
		}
		else
		{
			lblTerm1.gameObject.SetActive(true);
			lblTerm2.gameObject.SetActive(true);
		}

		// The second reset runs after the text and labels change, so the view is placed against
		// the new content.
		termScrollView.ResetPosition();
	}
	
	public void OnClickPrivacy()
	{
		btnTerms.normalSprite = "033_btnTap2";
		btnPrivacy.normalSprite = "034_btnTap1";
		
		UIScrollView myUIScrollView = Common.FindChildObject(this.gameObject, "panelTerms", "panelText", "Scroll View").GetComponent<UIScrollView>();
		myUIScrollView.ResetPosition();

		// Privacy text; the English-only extra labels are hidden here in every language.
		localizeTerm.SetKey("1810");

		lblTerm1.gameObject.SetActive(false);
		lblTerm2.gameObject.SetActive(false);

		termScrollView.ResetPosition();
	}

	public void OnClickDisagree()
	{
		OnBack();
	}

	/// <summary>
	/// Sends updateOnly to the server; the name panel opens whatever the reply, and only a reply
	/// whose first entry is 0 prefills the name field with its second entry.
	/// </summary>
	public void OnClickAgree()
	{
		Boomlagoon.JSON.JSONObject jsonData = new Boomlagoon.JSON.JSONObject();
		jsonData.Add("updateOnly", true);
		Network.sNetwork.Send("checkKingdomName", jsonData, delegate(Boomlagoon.JSON.JSONArray json) {
			ChangePanel(panelKingdomName);

			if(json.Length > 0)
			{
				if((int)json[0].Number == 0)
				{
					mSelectInputName.value = json[1].Str;
				}
			}
		}, null, false, true, false );
	}

	/// <summary>
	/// Checks the name in steps: a fullwidth or over-limit name fails at once with key 3482;
	/// otherwise the server duplicate check decides, where 0 means usable, 1 or 3 set key 3480 and
	/// any other value sets 3482. The input and both buttons are disabled for the whole check and
	/// re-enabled after, Next only when the name is usable. The callback runs only for a usable
	/// name.
	/// </summary>
	IEnumerator CanUseKingdomName(string kingdomName, System.Action callbackCanUseName = null)
	{
		GameObject label = Common.FindChildObject(panelKingdomName, "panelLogin", "panelMain", "txtUseCheck");

		GameObject buttonNext = Common.FindChildObject(panelKingdomName, "btnNext");
		GameObject buttonBack = Common.FindChildObject(panelKingdomName, "btnBack");
		
		bool canUse = true; 
		mSelectInputName.enabled = false;
		buttonNext.GetComponent<UIButton>().isEnabled = false;
		buttonBack.GetComponent<UIButton>().isEnabled = false;
		
		if( Common.IsFullwidthKingdomName(kingdomName) || Common.IsLimitOverKingdomName(kingdomName) )
		{
			label.GetComponent<UILocalize>().SetKey("3482");
			canUse = false;
		}
		
		if( canUse )
		{
			IEnumerator duplicateCheck = Common.IsDuplicationKingdomName(kingdomName);			
			yield return StartCoroutine(duplicateCheck);

			if( (int)duplicateCheck.Current == 0 && canUse != false )
			{
				canUse = true;
			}
			else if( (int)duplicateCheck.Current == 1)
			{
				canUse = false;
				label.GetComponent<UILocalize>().SetKey("3480");
			}
			else if ((int)duplicateCheck.Current == 3)
			{
				canUse = false;
				label.GetComponent<UILocalize>().SetKey("3480");
			}
			else
			{
				canUse = false;
				label.GetComponent<UILocalize>().SetKey("3482");
			}
		}
		
		if( canUse )
		{
			// A usable name gets a green label with key 3479; a rejected one keeps the key set
			// above and turns red.
			label.GetComponent<UILabel>().color = new Color32(0, 255, 0, 255);
			label.GetComponent<UILocalize>().SetKey("3479");
			buttonNext.GetComponent<UIButton>().isEnabled = true;
		}
		else
		{
			label.GetComponent<UILabel>().color = new Color32(255, 0, 0, 255);
			buttonNext.GetComponent<UIButton>().isEnabled = false;
		}

		mSelectInputName.enabled = true;
		buttonBack.GetComponent<UIButton>().isEnabled = true;

		if(callbackCanUseName != null)
		{
			if(canUse)
			{
				callbackCanUseName();
			}
		}

		yield return null;
	}
	
	/// <summary>
	/// Only shows the check result; with no callback the flow does not advance.
	/// </summary>
	public void OnSubmmitKingdomName()
	{	
		StartCoroutine(CanUseKingdomName(mSelectInputName.value) );
	}

	/// <summary>
	/// The callback runs only after the check passes; it stores the name and feeds
	/// CallbackGetNation a fixed reply of result 0 and "jp" rather than a server reply.
	/// </summary>
	public void OnClickName()
	{
		StartCoroutine( CanUseKingdomName(mSelectInputName.value, delegate() {
			this.mSelectKingdomName = mSelectInputName.value;

			Boomlagoon.JSON.JSONArray array = new Boomlagoon.JSON.JSONArray();
			array.Add(0);
			array.Add("jp");

			CallbackGetNation(array);
		}) );
	}

	/// <summary>
	/// Expects [0] result and [1] nation string; only result 0 opens the country panel and
	/// initializes it with that string. selectCountry is set here and read later by OnClickOK for
	/// countryCode, so this must run before the shogun is confirmed.
	/// </summary>
	public void CallbackGetNation(Boomlagoon.JSON.JSONArray json)
	{
		int result = json[0].Int;
		if( result == 0 )
		{
			ChangePanel(panelSelectCountry);

			this.selectCountry = panelSelectCountry.GetComponent<UIMgrSelectCountry>();

			this.selectCountry.Init(json[1].Str);
		}
	}

	public void OnBackName()
	{
		OnBack();
	}

	public void OnClickSelectCountry1()
	{
		Debug.Log("SelectCountry1 Button Clicked ");
	}

	public void OnClickSelectCountry2()
	{
	}

	/// <summary>
	/// Entering the class panel clears all check icons, resets the class to INFANTRY and disables
	/// Next until one of the class handlers picks a class.
	/// </summary>
	public void OnClickSetCountry()
	{
		this.iconCheckClass1.gameObject.SetActive(false);
		this.iconCheckClass2.gameObject.SetActive(false);
		this.iconCheckClass3.gameObject.SetActive(false);
		this.iconCheckClass4.gameObject.SetActive(false);

		this.mClassCode = Common.CLASS_CODE.INFANTRY;

		GameObject btnNext = Common.FindChildObject(panelSelectClass, "btnNext");
		btnNext.GetComponent<UIButton>().isEnabled = false;

		ChangePanel(panelSelectClass);
	}

	/// <summary>
	/// Each class handler shows only its own check, enables Next and stores the class both here and
	/// in GameData; handlers 1 to 4 map to INFANTRY, ARCHERY, CAVALRY and ASSASSIN.
	/// </summary>
	public void OnClickSelectClass1()
	{
		GameObject btnNext = Common.FindChildObject(panelSelectClass, "btnNext");
		btnNext.GetComponent<UIButton>().isEnabled = true;
		this.iconCheckClass1.gameObject.SetActive(true);
		this.iconCheckClass2.gameObject.SetActive(false);
		this.iconCheckClass3.gameObject.SetActive(false);
		this.iconCheckClass4.gameObject.SetActive(false);
		this.mClassCode = Common.CLASS_CODE.INFANTRY;
		GameData.sGameData.SetMyShogunClass ( this.mClassCode );
	}

	public void OnClickSelectClass2()
	{
		GameObject btnNext = Common.FindChildObject(panelSelectClass, "btnNext");
		btnNext.GetComponent<UIButton>().isEnabled = true;
		this.iconCheckClass1.gameObject.SetActive(false);
		this.iconCheckClass2.gameObject.SetActive(true);
		this.iconCheckClass3.gameObject.SetActive(false);
		this.iconCheckClass4.gameObject.SetActive(false);
		this.mClassCode = Common.CLASS_CODE.ARCHERY;
		GameData.sGameData.SetMyShogunClass ( this.mClassCode );
	}

	public void OnClickSelectClass3()
	{
		GameObject btnNext = Common.FindChildObject(panelSelectClass, "btnNext");
		btnNext.GetComponent<UIButton>().isEnabled = true;
		this.iconCheckClass1.gameObject.SetActive(false);
		this.iconCheckClass2.gameObject.SetActive(false);
		this.iconCheckClass3.gameObject.SetActive(true);
		this.iconCheckClass4.gameObject.SetActive(false);
		this.mClassCode = Common.CLASS_CODE.CAVALRY;
		GameData.sGameData.SetMyShogunClass ( this.mClassCode );
	}

	public void OnClickSelectClass4()
	{
		GameObject btnNext = Common.FindChildObject(panelSelectClass, "btnNext");
		btnNext.GetComponent<UIButton>().isEnabled = true;
		this.iconCheckClass1.gameObject.SetActive(false);
		this.iconCheckClass2.gameObject.SetActive(false);
		this.iconCheckClass3.gameObject.SetActive(false);
		this.iconCheckClass4.gameObject.SetActive(true);
		this.mClassCode = Common.CLASS_CODE.ASSASSIN;
		GameData.sGameData.SetMyShogunClass ( this.mClassCode );
	}

	/// <summary>
	/// Each class has its own shogun panel, so panelShogunList and uiCenter are rebound to the
	/// current one, and btnSkin2 is pressed so the skin returns to 2 and the cards reload.
	/// </summary>
	public override void OnChangePanel()
	{
		base.OnChangePanel();

		if(this.currentPanel == panelSelectShogun1 || this.currentPanel == panelSelectShogun2 || this.currentPanel == panelSelectShogun3 || this.currentPanel == panelSelectShogun4)
		{
			panelShogunList = Common.FindChildObject(this.currentPanel, "panelShoguns", "panelShogunList");

			uiCenter = Common.FindChildObject(this.currentPanel, "panelShoguns", "panelShogunList").GetComponent<UICenterOnChild>();

			GameObject btnSkin = Common.FindChildObject(this.currentPanel, "frameSkin" ,"btnSkin2");
			OnClickSkin( btnSkin );
		}
	}

	/// <summary>
	/// Rebinds to the current shogun panel, then calls Arrow with -1 for the left arrow or 1 for
	/// the right, raising springStrength to 20 for that call and restoring it afterwards.
	/// </summary>
	public void OnClickArrow(GameObject go)
	{
		if(go.name == "iconArrowL")
		{
			if(this.currentPanel == panelSelectShogun1 || this.currentPanel == panelSelectShogun2 || this.currentPanel == panelSelectShogun3 || this.currentPanel == panelSelectShogun4)
			{
				panelShogunList = Common.FindChildObject(this.currentPanel, "panelShoguns", "panelShogunList");
				uiCenter = Common.FindChildObject(this.currentPanel, "panelShoguns", "panelShogunList").GetComponent<UICenterOnChild>();

				float strength = uiCenter.springStrength;
				uiCenter.springStrength = 20.0f;
				uiCenter.Arrow(-1);
				uiCenter.springStrength = strength;
			}
		}
		else if(go.name == "iconArrowR")
		{
			if(this.currentPanel == panelSelectShogun1 || this.currentPanel == panelSelectShogun2 || this.currentPanel == panelSelectShogun3 || this.currentPanel == panelSelectShogun4)
			{
				panelShogunList = Common.FindChildObject(this.currentPanel, "panelShoguns", "panelShogunList");
				uiCenter = Common.FindChildObject(this.currentPanel, "panelShoguns", "panelShogunList").GetComponent<UICenterOnChild>();

				float strength = uiCenter.springStrength;
				uiCenter.springStrength = 20.0f;
				uiCenter.Arrow(1);
				uiCenter.springStrength = strength;
			}
		}
	}

	private void InitConfirmPopUp(string title, string desc, UIPopUpConfirm.OKCallback cbOK, JSONArray data, string strOK, string strCancel = "")
	{
		UIPopUpConfirm component = goUiConfirmPopUp.GetComponent<UIPopUpConfirm>();
		component.Init( title, desc, cbOK, data, strOK, strCancel );
	}

	/// <summary>
	/// Reads the centered card again from the current panel, then sends a login with new set to 1
	/// that creates the kingdom from the stored name, class panel choice, country and skin.
	/// </summary>
	public void OnClickOK(JSONArray array)
	{
		GameObject go = Common.FindChildObject(this.currentPanel, "panelShoguns");
		uiCenter = Common.FindChildObject(go, "panelShogunList").GetComponent<UICenterOnChild>();

		ShougunCard card = uiCenter.centeredObject.GetComponent<ShougunCard>();
		int code = card.param1;

		if( !this.isAlreadySent )
		{
			// The tutorial step is set before the request, and isAlreadySent blocks any further
			// send even if this login fails.
			UIMgrTutorial.sInstance.SetStep(UIMgrTutorial.STEP.CREATING_KINGDOM);

			this.isAlreadySent = true;

			JSONObject jsonParam = new JSONObject();
			jsonParam.Add("siteCode", (double)0);
			jsonParam.Add("empireCode", (double)GameData.sGameData.mMyEmpireCode);
			jsonParam.Add("kingdomName", this.mSelectKingdomName);
			jsonParam.Add("shogunCode", (double)code);
			// countryCode comes from the country panel; nationCode carries the UI language.
			jsonParam.Add("countryCode", this.selectCountry.mCurrentNationCode);
			jsonParam.Add("nationCode" , Localization.language);
			jsonParam.Add("skin", (double)mSelectedSkin);
			jsonParam.Add("new", (double)1);
			jsonParam.Add("autoLogin", (double)0);
			LoginWrapper.Login(jsonParam, CallbackLogin);
		}
	}

	/// <summary>
	/// Maps the chosen class to its shogun panel; the four panels line up with the four class
	/// codes.
	/// </summary>
	public void OnClickSetClass()
	{
		switch(this.mClassCode)
		{
		case Common.CLASS_CODE.INFANTRY:
			ChangePanel(panelSelectShogun1);
			break;
		case Common.CLASS_CODE.ARCHERY:
			ChangePanel(panelSelectShogun2);
			break;
		case Common.CLASS_CODE.CAVALRY:
			ChangePanel(panelSelectShogun3);
			break;
		case Common.CLASS_CODE.ASSASSIN:
			ChangePanel(panelSelectShogun4);
			break;
		}
	}

	/// <summary>
	/// Runs only when OnBack reports a step back; it destroys this object and every paging dot and
	/// clears sInstance. Destroy takes effect at the end of the frame, so the loop below still
	/// runs.
	/// </summary>
	public void OnClickBack()
	{
		bool isBack = OnBack();

		if( isBack )
		{
			GameObject.Destroy(this.gameObject);

			for( int i = 0 ; i < this.sprPaging.Count ; i++)
			{
				GameObject.Destroy(this.sprPaging[i].gameObject);
				this.sprPaging[i] = null;
			}
			this.sprPaging.Clear();
			sInstance = null;
		}
	}

	/// <summary>
	/// Releases each preview texture loaded in Start along with its "shogun/"+name bundle; entries
	/// whose sprite or texture is missing are skipped.
	/// </summary>
	void OnDestroy()
	{
		for (int i = 0; i < shogunSprite.Count; ++i) {
			if( shogunSprite[i].sprite && shogunSprite[i].sprite.texture ) {
				Resources.UnloadAsset( shogunSprite[i].sprite.texture );
				shogunSprite[i].sprite = null;
				AssetBundleManager.UnloadAssetBundle("shogun/" + loadNameList[i]);
			}
		}

		Resources.UnloadUnusedAssets();
	}

	/// <summary>
	/// The confirm popup is parented to this object with worldPositionStays false, keeping its
	/// local layout; its OK button calls OnClickOK.
	/// </summary>
	public void OnClickSetShougun()
	{
		GameObject popUp = PopUpManager.CreateConfirmPopUp(string.Empty, Localization.Get("3966"), OnClickOK, null, Localization.Get("287"), string.Empty);

		popUp.transform.SetParent(this.gameObject.transform, false);
	}

	public void CallbackLogin(JSONArray json)
	{
		// Reply layout: [0] result, [1] site code, [2] site uid, [3] user name, [4] uid,
		// [5] password, [6] DB timestamp, [7] new flag, [9] campaign empire code.
		int result = (int)json[0].Number;
		if( result == 0 )
		{
			int siteCode = (int)json[1].Number;
			string siteUid = json[2].Str;
			string userName = json[3].Str;
			int uid = (int)json[4].Number;
			string passwd = json[5].Str;
			int isNew = 0;
			int campaignEmpireCode = 1;
			
			// A reply with fewer than 10 entries keeps isNew 0 and empire code 1, so it is handled
			// like a returning user.
			if( json.Length >= 10 )
			{
				isNew = json[7].Int;
				campaignEmpireCode = (int)json[9].Number;
			}			
			
			GameData.sGameData.mLoginResult = json;
			GameData.sGameData.loggedIn = true;

			var helpshift = Helpshift.HelpshiftSdk.getInstance();
			helpshift.setUserIdentifier(uid.ToString());

			GameData.sGameData.UpdateDBTimestamp( json[6].Long );

			GameData.sGameData.siteCode = (Common.SITE_CODE)siteCode;
			GameData.sGameData.siteUID = siteUid;
			GameData.sGameData.passwd = passwd;
			// The stored empire code is the campaign one; the uid at index 4 only identifies the
			// user to Helpshift and the tracking SDK.
			GameData.sGameData.mMyEmpireCode = campaignEmpireCode;

			// A new flag of 0 turns the tutorial off and saves site code, uid and password to
			// PlayerPrefs; any other flag turns the tutorial on and saves nothing.
			if( isNew == 0 )
			{
				UIMgrTutorial.sInstance.isON = false;
				PlayerPrefs.SetInt( "kos_cbt_site_code_1" , siteCode );
				PlayerPrefs.SetString( "kos_cbt_site_uid_1" , siteUid );
				PlayerPrefs.SetString( "kos_cbt_site_passwd_1" , passwd );
				PlayerPrefs.Save();
			}
			else
			{
				UIMgrTutorial.sInstance.isON = true;
			}

			// The scene change waits for registerPlatformToken to succeed in
			// CallbackRegisterHelpshiftGuid.
			AppsFlyerStartUp.instance.Initialize( uid.ToString() );
			JSONObject param = new JSONObject ();
			LoginWrapper.AddSNSJsonParam (param, string.Empty, GameData.sGameData.helpshiftId, PlatformCode.Helpshift, true);
			Network.sNetwork.Send("registerPlatformToken", param, CallbackRegisterHelpshiftGuid);
		}
	}

	/// <summary>
	/// Only result 0 saves the Helpshift id and loads the "loading" scene; on other results this
	/// screen stays.
	/// </summary>
	private void CallbackRegisterHelpshiftGuid(JSONArray json){
		int result = (int) json[0].Number;
		if(result == 0){
			PlayerPrefs.SetString("pp_key_helpshift_id", GameData.sGameData.helpshiftId);
			PlayerPrefs.Save();
			Resources.UnloadUnusedAssets ();
			UnityEngine.SceneManagement.SceneManager.LoadSceneAsync ("loading");
		}
	}

	/// <summary>
	/// Hides all four skin highlights, then shows the one matching the button name and stores 1..4;
	/// an unknown name leaves every highlight hidden and the previous skin in place.
	/// </summary>
	public void OnClickSkin(GameObject go)
	{
		GameObject spriteSkin1 = Common.FindChildObject(this.currentPanel, "frameSkin", "btnSkin1", "Sprite");
		GameObject spriteSkin2 = Common.FindChildObject(this.currentPanel, "frameSkin", "btnSkin2", "Sprite");
		GameObject spriteSkin3 = Common.FindChildObject(this.currentPanel, "frameSkin", "btnSkin3", "Sprite");
		GameObject spriteSkin4 = Common.FindChildObject(this.currentPanel, "frameSkin", "btnSkin4", "Sprite");

		spriteSkin1.SetActive(false);
		spriteSkin2.SetActive(false);
		spriteSkin3.SetActive(false);
		spriteSkin4.SetActive(false);

		if(go.name == "btnSkin1")
		{
			this.mSelectedSkin = 1;
			spriteSkin1.SetActive(true);
		}
		else if(go.name == "btnSkin2")
		{
			this.mSelectedSkin = 2;
			spriteSkin2.SetActive(true);
		}
		else if(go.name == "btnSkin3")
		{
			this.mSelectedSkin = 3;
			spriteSkin3.SetActive(true);
		}
		else if(go.name == "btnSkin4")
		{
			this.mSelectedSkin = 4;
			spriteSkin4.SetActive(true);
		}

		GameData.sGameData.mSelectedShogunSkin = mSelectedSkin;

		// Cards s1..s24 that exist and carry a ShogunLoad reload with the new skin; missing names
		// are skipped, so panels with fewer cards still work.
		for(int i = 1 ; i < 25 ; i++)
		{
			if(Common.FindChildObject(this.panelShogunList, "s" + i) != null)
			{
				ShogunLoad shogunLoad = Common.FindChildObject(this.panelShogunList, "s" + i).GetComponent<ShogunLoad>();
				if(shogunLoad != null)
				{
					shogunLoad.SetTextLoad(mSelectedSkin);
				}
			}
		}
	}
}
