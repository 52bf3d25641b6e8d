/*
 * Drives the title screen and the login flow. Awake picks the language and a server tag for the
 * version label, and HideLoading then either shows the login buttons or sends an automatic login
 * with the stored credentials. The buttons open the new-user or login panels, and email login goes
 * through OnClickSendLogin. Every request goes through LoginWrapper.Login with CallbackLogin as
 * its handler, and isAlreadySent keeps a second request from being sent while one is pending. On
 * success CallbackLogin saves the account and loads the Loading scene; on failure it clears stored
 * credentials or reports the error.
 */
#define ENABLE_LOG
#define LOG_FACEBOOK

using UnityEngine;
using System.Collections;
using Boomlagoon.JSON;

public class UIMgrTitle : MonoBehaviour
{
	public static UIMgrTitle Instance;
	
	GameObject mCurrentClass;
	GameObject mNewUserGameObject;
	GameObject mLoginGameObject;
	
	public GameObject panelTitle;
	
	public GameObject panelLogin;
	public GameObject panelLoading;
	
	public GameObject panelEmail;
	public GameObject panelPasswd;
	
	public UILabel lblVersion;
	
	/// <summary>
	/// Set before each login request and cleared at the end of CallbackLogin, so repeated clicks or
	/// a second HideLoading run send nothing extra. The temporary-account retry in CallbackLogin
	/// leaves it set because another request is then pending.
	/// </summary>
	private bool isAlreadySent = false;
	
	private GameObject mCurrentPanel = null;
	private GameObject loginPanel = null;
	
	[HideInInspector]
	public GameObject newUserprefab;
	
	[SerializeField] GameObject	_titleImage;

	void Awake()
	{
		Instance	= this;
		
		// The chosen language is also sent as nationCode in every login request, so it has to be
		// set before any request goes out.
		Localization.language = PlayerPrefs.GetString("c_kos_cbt_language_1", Common.GetDefaultLanguage());
		
		panelTitle  = Common.FindChildObject(gameObject, "panelTitle");
		panelLogin  = Common.FindChildObject(panelTitle, "panelLogin");
		
		//set the version
		string strServerDetails = "[OTHER]";
		// Picks a tag for the version label from the connected host. The release host gets an
		// empty tag, and any host not matched here keeps [OTHER].
		if (Network.sNetwork.host == Common.GS_ADDRESS.SELSAZA_DEV) {
			strServerDetails = "[SELSAZA DEV]";	
		}
		else if (Network.sNetwork.host == Common.GS_ADDRESS.QA) {
			strServerDetails = "[QA]";	
		}
		else if (Network.sNetwork.host == Common.GS_ADDRESS.RELEASE_BACK) {
			strServerDetails = "[SWAP]";	
		}
		else if (Network.sNetwork.host == Common.GS_ADDRESS.RELEASE) {
			strServerDetails = "";	
		}
		
		lblVersion.text = strServerDetails + " Ver. " + Common.version + " ";
		
		panelTitle.SetActive(true);
		
		// Instance_noneCreate only checks for an existing manager without creating one, so the
		// title image is shown only when none exists yet.
		if (MonoSingleton<UtageManager>.Instance_noneCreate == null && _titleImage != null)
		{
			_titleImage.SetActive( true );
		}
		
		StartCoroutine(HideLoading());
				
		if (SoundManager.sInstance) {
			SoundManager.sInstance.ChangeState(SoundManager.STATE.NORMAL);
		}
	}
	
	/// <summary>
	/// Waits two seconds, then shows the title and starts the same login check that Awake starts.
	/// </summary>
	IEnumerator HideCI() 
	{		
		yield return (new WaitForSeconds(2f));
		
		panelTitle.SetActive(true);
		
		StartCoroutine(HideLoading());
	}
	
	/// <summary>
	/// Yields one frame before checking the stored site code. SITE_CODE.NONE means no saved
	/// account, so the login buttons are shown and loading is hidden. Otherwise an automatic login
	/// with autoLogin 1 is sent, once, using the saved site code, UID and password.
	/// </summary>
	IEnumerator HideLoading() 
	{
		yield return null;
		
		GameObject panelLogin  = Common.FindChildObject(panelTitle, "panelLogin");
		
		if(GameData.sGameData.siteCode == Common.SITE_CODE.NONE) {
			panelLogin.SetActive(true);
			panelLoading.SetActive(false);
			
		} else {
			if(isAlreadySent == false) {
				isAlreadySent = true;

				JSONObject jsonParam = new JSONObject();
				
				jsonParam.Add("siteCode", (double)GameData.sGameData.siteCode);
				jsonParam.Add("siteUID",GameData.sGameData.siteUID);
				jsonParam.Add("passwd", GameData.sGameData.passwd);
				jsonParam.Add("nationCode", Localization.language);
				jsonParam.Add("autoLogin", 1);
				
				LoginWrapper.Login(jsonParam, new Network.ActionCallback(CallbackLogin));
			}
		}	
	}
	
	void DisplayLoginPopup(){
		
		UIMgrLogin.Instance.panelLogin3.SetActive(true);
		UIMgrLogin.Instance.panelReIssuePasswd.SetActive(false);
		UIMgrLogin.Instance.lblResult2.text = Localization.Get("3132");
		UIMgrLogin.Instance.lblResult2.color = new Color32(255,255,255,255);
		UIMgrLogin.Instance.lblResult3.text = "";
	}
	
	public void AddConfirmPopUp(string title, string desc, UIPopUpConfirm.OKCallback cbOK, JSONArray data) 
	{
		PopUpManager.CreateConfirmPopUp(title, desc, cbOK, data, Localization.Get("287"), Localization.Get("90"));
	}
	
	public void RemovePopUp(GameObject go) 
	{
		PopUpManager.RemovePopUp(go);
	}
	
	// Sign In Click
	public void OnClickSignIn() 
	{ 
		if( MonoSingleton<LoadingMovieManager>.Instance_noneCreate != null ) MonoSingleton<LoadingMovieManager>.Instance_noneCreate.endAllVfx();
		
		StartCoroutine( LoadNewUserPanel() );
	}
	
	/// <summary>
	/// Both title buttons stay disabled and the indicator stays up while the new-user prefab loads
	/// asynchronously and the tutorial resources load, so a second click can't start a parallel
	/// load. The panel is parented with worldPositionStays false so it keeps its own local layout.
	/// </summary>
	IEnumerator LoadNewUserPanel() 
	{
		UIButton	signInBtn	= Common.FindChildObject(panelTitle, new string[]{"panelLogin","btnSignIn"}).GetComponent<UIButton>();
		UIButton	loginBtn	= Common.FindChildObject(panelTitle, new string[]{"panelLogin","btnLogin"}).GetComponent<UIButton>();
		loginBtn.enabled	= false; 
		signInBtn.enabled	= false;
		
		UIMgrIndicator.Instance.IndicatorStart(null, true, false, true, false);
		
		UIMgrTutorial.sInstance.isON = true;
		
		yield return null;
		
		ResourceRequest req = Resources.LoadAsync("Shogun/panelNewUser", typeof(GameObject));
		yield return req;
		GameObject template = req.asset as GameObject;
		GameObject go       = Instantiate(template);
		go.transform.SetParent(gameObject.transform, false);	
		
		// Waits for the tutorial loader to finish before unloading unused assets and re-enabling
		// the buttons.
		yield return StartCoroutine(UIMgrTutorial.sInstance.LoadResource());
		
		Resources.UnloadUnusedAssets();
		yield return null;
		
		UIMgrIndicator.Instance.IndicatorEnd();
		
		loginBtn.enabled	= true;
		signInBtn.enabled	= true;
	}
	
	public void OnClickLogin() 
	{	
		if( MonoSingleton<LoadingMovieManager>.Instance_noneCreate != null ) MonoSingleton<LoadingMovieManager>.Instance_noneCreate.endAllVfx();
		CallbackConfirmLogin(null);
	}
	
	/// <summary>
	/// The lines after the if dereference UIMgrLogin.Instance, so the panelLogin prefab must set it
	/// while it is being instantiated. The data argument is not read.
	/// </summary>
	void CallbackConfirmLogin(JSONArray data)
	{
		if(UIMgrLogin.Instance == null) {			
			GameObject go       = Instantiate(Resources.Load("panelLogin") as GameObject);
			go.transform.SetParent(transform, false);	
		}
		
		UIMgrTutorial.sInstance.isON = false;
		
		UIMgrLogin.Instance.panelLogin3.SetActive(true);		
		panelLogin.SetActive(false);
		UIMgrLogin.Instance.panelLogin2.SetActive(true);
		DisplayLoginPopup();
	}
	
	public void OnClickPasswdReIssue()
	{		
		Debug.Log("PasswdReIssue Button Clicked ");
	
		UIMgrLogin.Instance.panelLogin3.SetActive(false);
		UIMgrLogin.Instance.panelReIssuePasswd.SetActive(true);
		UIMgrLogin.Instance.lblResult3.text = Localization.Get("20");
	}
	
	/// <summary>
	/// Synchronous counterpart of LoadNewUserPanel, without disabling the buttons or showing the
	/// indicator.
	/// </summary>
	public void OnClickNewAccount() 
	{
		UIMgrTutorial.sInstance.isON = true;
		
		GameObject go       = Instantiate(Resources.Load("Shogun/panelNewUser") as GameObject);
		go.transform.SetParent(gameObject.transform, false);
		
		go = null;
		
		Resources.UnloadUnusedAssets();
	}
	
	/// <summary>
	/// Sends an email login from the login panel's inputs with autoLogin 0, unlike the automatic
	/// login in HideLoading. An SNS parameter, when given, is merged into the same request. Nothing
	/// is sent while an earlier request is still pending.
	/// </summary>
	public void OnClickSendLogin(SNSLoginParam param = null)
	{
		Debug.Log("SendLogin Button Clicked ");
		
		UIInput email = Common.FindChildObject(UIMgrLogin.Instance.panelLoginMain, "inputEmail").GetComponent<UIInput>();
		UIInput passwd = Common.FindChildObject(UIMgrLogin.Instance.panelLoginMain, "inputPassword").GetComponent<UIInput>();
		
		if(isAlreadySent == false) {
			isAlreadySent = true;
			JSONObject jsonParam = new JSONObject();
			
			jsonParam.Add("siteCode", (double)Common.SITE_CODE.EMAIL);
			jsonParam.Add("siteUID", email.value);
			jsonParam.Add("passwd", passwd.value);
			jsonParam.Add("nationCode", Localization.language);
			jsonParam.Add("autoLogin", 0);
			
			if( param != null ) LoginWrapper.AddSNSJsonParam( jsonParam, param, checkTemporaryUserToo: true );
			
			LoginWrapper.Login(jsonParam, new Network.ActionCallback(CallbackLogin));
		}
	}
	
	/// <summary>
	/// Returns to the title's login buttons and also hides the login panel when it exists.
	/// </summary>
	public void OnClickBackToTitle()
	{
		Debug.Log("Back Button Clicked ");
		panelLogin.SetActive(true);
		panelLoading.SetActive(false);
		
		if (UIMgrLogin.Instance != null) {
			UIMgrLogin.Instance.panelLogin2.SetActive(false);
		}
	}
	
	public void OnClickBackToLogin()
	{
		Debug.Log("BackToLogin Button Clicked ");
		
		UIMgrLogin.Instance.panelLogin3.SetActive(true);
		UIMgrLogin.Instance.panelReIssuePasswd.SetActive(false);
		UIMgrLogin.Instance.lblResult2.text = Localization.Get("3132");
		UIMgrLogin.Instance.lblResult2.color = new Color32(255,255,255,255);
		UIMgrLogin.Instance.lblResult3.text = "";
	}
	
	/// <summary>
	/// Only switches panels and shows the message in red; this method sends no request.
	/// </summary>
	public void OnClickSendPasswdReIssue()
	{
		Debug.Log("SendPasswdReIssue Button Clicked ");
		
		UIMgrLogin.Instance.panelLogin3.SetActive(true);
		UIMgrLogin.Instance.panelReIssuePasswd.SetActive(false);
		UIMgrLogin.Instance.lblResult2.text = Localization.Get("22");
		UIMgrLogin.Instance.lblResult2.color = new Color32(195,29,0,255);
	}
	
	public void OnClickHelp()
	{
		HelpShiftUtil.showFAQs(GameData.sGameData.helpshiftId, GameData.sGameData.language);	
	}
	
	/// <summary>
	/// json[0] is the result code. On 0, indexes 1 to 6 hold site code, UID, nickname, uid,
	/// password and a DB timestamp. The new-user flag at index 7 and the empire code at index 9 are
	/// read only when the array has at least ten entries; otherwise they stay 0 and 1.
	/// </summary>
	public void CallbackLogin(JSONArray json)
	{
		int result = (int)json[0].Number;
		
		if(result == 0) {	
			
			panelTitle.SetActive(true);		

			int 	siteCode 		= (int)json[1].Number;
			string 	siteUID  		= json[2].Str;
			string 	nickName 		= json[3].Str;
			int 	uid 			= (int)json[4].Number;
			string 	passwd 			= json[5].Str;
			int		isNewUser		= 0;
			int		empireCode		= 1;
			
			if (json.Length >= 10) {
				isNewUser = json[7].Int;
				empireCode = (int)json[9].Number;	// 1 일본, 2 그로벌
			}
	
			// The whole reply is kept on GameData for later scenes, and the numeric uid is passed
			// to the support and tracking SDKs as the user identifier.
			GameData.sGameData.mLoginResult = json;
			GameData.sGameData.loggedIn = true;
			//Helpshift 
			Helpshift.HelpshiftSdk helpshift = Helpshift.HelpshiftSdk.getInstance();
			helpshift.setUserIdentifier(uid.ToString());
			
			//AppsFlyer
			AppsFlyer.setCustomerUserID (uid.ToString());
			
			//AD TRACKING
			
			Application.AdvertisingIdentifierCallback	cb = delegate( string advertisingId, bool trackingEnabled, string error )
			{
			    Debug.Log("advertisingId "+advertisingId+" "+trackingEnabled+" "+error);
			    if( trackingEnabled ) Common.adsRegistrationID = advertisingId;
			};
			
			// The advertising ID arrives asynchronously and is stored only when tracking is
			// enabled. The scene load below does not wait for it.
			Application.RequestAdvertisingIdentifierAsync( cb );
			
			GameData.sGameData.UpdateDBTimestamp(json[6].Long);
			
			panelLogin.SetActive(false);
			
			// GameData's credentials are replaced with the values the server returned rather than
			// the ones that were sent.
			GameData.sGameData.siteCode = (Common.SITE_CODE)siteCode;
			GameData.sGameData.siteUID = siteUID; //GameData.sGameData.siteUID should contain email once email login is successful. 
			GameData.sGameData.passwd = passwd; //GameData.sGameData.passwd should contain passwd once email login is successful.
			GameData.sGameData.mMyEmpireCode = empireCode;
			
			// Only existing users get their credentials saved to PlayerPrefs, under the same keys
			// the temporary-account retry below reads back. New users get the tutorial switched on
			// instead. A successful save also drops the temporary-account keys and flag.
			if(isNewUser == 0) {
				UIMgrTutorial.sInstance.isON = false;
				
				//** Save user information
				PlayerPrefs.SetInt("kos_cbt_site_code_1", siteCode);
				PlayerPrefs.SetString("kos_cbt_site_uid_1", siteUID);
				PlayerPrefs.SetString("kos_cbt_site_passwd_1", passwd);
				PlayerPrefs.Save();
				
				if (GameData.sGameData.isTemporary)
				{
					GameData.sGameData.isTemporary = false;
					
					PlayerPrefs.DeleteKey("kos_cbt_site_code_1_tmp");
					PlayerPrefs.DeleteKey("kos_cbt_site_uid_1_tmp");
					PlayerPrefs.DeleteKey("kos_cbt_site_passwd_1_tmp");
					PlayerPrefs.Save();
				}
			}
			else {
				UIMgrTutorial.sInstance.isON = true;
			}
			
			
			//AppsFLyer start
			AppsFlyerStartUp.instance.Initialize(uid.ToString());

			//START GAME
			UnityEngine.SceneManagement.SceneManager.LoadScene("Loading");	
		}	
		else if(result == 1) {
			// Codes 1, 2 and 4 clear the saved credentials only when the manual login panel is
			// open. Codes 1 and 4 then show an error popup, code 2 shows a red label, and code 3
			// shows a red label without clearing anything. When that panel is closed, as after an
			// automatic login, each of these codes returns to the title buttons.
			if (UIMgrLogin.Instance!= null && UIMgrLogin.Instance.panelLogin2 != null && UIMgrLogin.Instance.panelLogin2.activeSelf){ 
				PlayerPrefs.DeleteKey("kos_cbt_site_code_1");
				PlayerPrefs.DeleteKey("kos_cbt_site_uid_1");
				PlayerPrefs.DeleteKey("kos_cbt_site_passwd_1");
				PlayerPrefs.Save();
				
				popupLoginErrorDialog();
			}
			else {
				OnClickBackToTitle();
			}
		}
		else if(result == 2) {
			if (UIMgrLogin.Instance!= null && UIMgrLogin.Instance.panelLogin2 != null && UIMgrLogin.Instance.panelLogin2.activeSelf){ 
				PlayerPrefs.DeleteKey("kos_cbt_site_code_1");
				PlayerPrefs.DeleteKey("kos_cbt_site_uid_1");
				PlayerPrefs.DeleteKey("kos_cbt_site_passwd_1");
				PlayerPrefs.Save();
				
				UIMgrLogin.Instance.lblResult2.text = Localization.Get("4688");
				UIMgrLogin.Instance.lblResult2.color = new Color32(195,29,0,255);
			}
			else {
				OnClickBackToTitle();
			}
		}
		else if(result == 3) {
			if (UIMgrLogin.Instance!= null && UIMgrLogin.Instance.panelLogin2 != null && UIMgrLogin.Instance.panelLogin2.activeSelf){
				UIMgrLogin.Instance.lblResult2.text = Localization.Get("4689");
				UIMgrLogin.Instance.lblResult2.color = new Color32(195,29,0,255);
			}
			else {
				OnClickBackToTitle();
			}
		}
		else if(result == 4) {
			if (UIMgrLogin.Instance!= null && UIMgrLogin.Instance.panelLogin2 != null && UIMgrLogin.Instance.panelLogin2.activeSelf){ 
				PlayerPrefs.DeleteKey("kos_cbt_site_code_1");
				PlayerPrefs.DeleteKey("kos_cbt_site_uid_1");
				PlayerPrefs.DeleteKey("kos_cbt_site_passwd_1");
				PlayerPrefs.Save();
				
				popupLoginErrorDialog();
			}
			else {
				OnClickBackToTitle();
			}
		} 
		else if(GameData.sGameData.isTemporary) {
			// Any other failing code, while a temporary account is in use, loads the saved
			// permanent credentials and retries with them. The flag is cleared first, so a second
			// failure ends here instead of looping. The early return keeps isAlreadySent set while
			// the retry is pending.
			GameData.sGameData.isTemporary = false;

			int 	siteCode = PlayerPrefs.GetInt("kos_cbt_site_code_1", 0);
			string 	siteUID  = PlayerPrefs.GetString("kos_cbt_site_uid_1", string.Empty);
			string 	passwd   = PlayerPrefs.GetString("kos_cbt_site_passwd_1", string.Empty);
			
			GameData.sGameData.siteCode = (Common.SITE_CODE)siteCode;
			GameData.sGameData.siteUID  = siteUID;
			GameData.sGameData.passwd   = passwd;

			JSONObject jsonParam = new JSONObject();
			
			jsonParam.Add("siteCode", (double)GameData.sGameData.siteCode);
			jsonParam.Add("siteUID",GameData.sGameData.siteUID);
			jsonParam.Add("passwd", GameData.sGameData.passwd);
			jsonParam.Add("nationCode", Localization.language);
			jsonParam.Add("autoLogin", 0);
			
			LoginWrapper.Login(jsonParam, new Network.ActionCallback(CallbackLogin));
			
			return;
		}
		// Reached after success, after codes 1 to 4 and after an unmatched code with no temporary
		// account, letting the next login request through.
		isAlreadySent = false;
	}
	
	
	/// <summary>
	/// The popup is parented under the title object so it is drawn as part of this UI.
	/// </summary>
	void popupLoginErrorDialog()
	{		
			GameObject go = PopUpManager.CreateInfoErrorPopUp(Localization.Get("4805"), Localization.Get("285"));
			go.transform.SetParent(gameObject.transform, false); 
	}
}
