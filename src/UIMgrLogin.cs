/*
 * Drives the email login panel. Each input change revalidates email and password and enables or
 * disables the two buttons. The submit button defers to UIMgrTitle. The Facebook and Game Center
 * buttons first make sure the platform session exists, showing a busy indicator while they wait,
 * then send an SNS login param through UIMgrTitle. Password reissue posts the last stored email
 * and shows a result popup.
 */
using System;
using Boomlagoon.JSON;
using UnityEngine;

public class UIMgrLogin : MonoBehaviour
{
	public GameObject panelLogin2;
	public GameObject panelLogin3;
	public GameObject panelLoginMain;
	public GameObject panelReIssuePasswd;

	
	public UILabel lblResult2;
	public UILabel lblResult3;
	
	[SerializeField]
	private UIButton _btnLogin;
	[SerializeField]
	private UIButton _btnReissuePassword;
	[SerializeField]
	private GameObject _btnFacebook;
	[SerializeField]
	private GameObject _btnGameCenter;

	/// <summary>
	/// Both start false and are combined only in updateButton.
	/// </summary>
	private bool _isMailValid;
	private bool _isPasswordValid;

	public static UIMgrLogin Instance;

	private string _emailAddress;

	/// <summary>
	/// Hides Game Center and anchors the Facebook sprite to the parent's horizontal centre at -250
	/// and +250, giving a 500-wide centred button.
	/// </summary>
	private void Awake()
	{
		Instance = this;

		_btnGameCenter.SetActive(false);

		UISprite facebookSprite = _btnFacebook.GetComponent<UISprite>();

		facebookSprite.leftAnchor.Set(0.5f, -250);
		facebookSprite.rightAnchor.Set(0.5f, 250);

	}

	private void Start()
	{
		// No input has changed yet, so both buttons start disabled until updateButton runs.
		_btnLogin.enabled = false;
		_btnLogin.SetState(UIButtonColor.State.Disabled, true);

		_btnReissuePassword.enabled = false;
		_btnReissuePassword.SetState(UIButtonColor.State.Disabled, true);
	}

	public void OnClickBackToTitle()
	{
		Debug.Log("Back Button Clicked ");
		UIMgrTitle.Instance.panelLogin.SetActive(true);
		panelLogin2.SetActive(false);
		// The title's login panel is shown again before this object destroys itself.
		Destroy(gameObject);
	}

	public void OnClickSendLogin()
	{
		UIMgrTitle.Instance.OnClickSendLogin();
	}

	public void OnClickFacebookLogin()
	{
		// Shared by both branches, so the same param is built whether the session already existed
		// or was just created.
		Action login = delegate ()
		{
			SNSLoginParam param = new SNSLoginParam();

			param.id = MonoSingleton<FacebookManager>.Instance.getUserId();
			param.token = MonoSingleton<FacebookManager>.Instance.getToken();
			param.platformCode = PlatformCode.Facebook;

			UIMgrTitle.Instance.OnClickSendLogin(param);	
		};

		if (MonoSingleton<FacebookManager>.Instance.isLoggedIn())
		{
			login();
		}
		else
		{
			UIMgrIndicator.Instance.IndicatorStart();
			// The callback ignores result and always calls login(), which reads id and token from
			// the manager at that moment.
			MonoSingleton<FacebookManager>.Instance.login((result) => {

				UIMgrIndicator.Instance.IndicatorEnd();
				login();
			});
		}
	}

	public void OnClickGameCenterLogin()
	{
		Action login = delegate ()
		{
			SNSLoginParam param = new SNSLoginParam();

			param.id = MonoSingleton<GameCenterManager>.Instance.getUserId();
			// Game Center sends only an id, with an empty token.
			param.token = string.Empty;
			param.platformCode = PlatformCode.GameCenter;

			UIMgrTitle.Instance.OnClickSendLogin(param);	
		};

		if (MonoSingleton<GameCenterManager>.Instance.isAuthenticated())
		{
			login();
		}
		else
		{
			UIMgrIndicator.Instance.IndicatorStart();
			MonoSingleton<GameCenterManager>.Instance.authenticate((result) => {
				
				UIMgrIndicator.Instance.IndicatorEnd();
				login();
			});
		}
	}

	public void OnClickGooglePlayLogin()
	{
	}

	public void OnChangeEmail()
	{
		string email = UIInput.current.value;

		_isMailValid = Common.IsEmail(email);
		_emailAddress = email;

		updateButton();
	}

	public void OnSubmitEmail()
	{
		// Stores the value without updating _isMailValid or the buttons, so an invalid address
		// typed here can still be sent by OnReissuePassword.
		_emailAddress = UIInput.current.value;
	}

	public void OnChangePassword()
	{
		string password = UIInput. current.value;

		// Only the length is checked. The password is not stored here.
		_isPasswordValid = password.Length >= Common.MIN_PASSWORD_LENGTH;

		updateButton();
	}

	public void OnReissuePassword()
	{
		JSONObject param = new JSONObject();

		param.Add("email", _emailAddress);

		Network.sNetwork.Send("resetPassword", param, delegate(JSONArray jsonArray)	{

			// Code 0 means success, and any other code shows the failure popup. Both popups are
			// parented to panelLoginMain with worldPositionStays false, so they keep their local
			// layout.
			int code = jsonArray[0].Int;

			if (code == 0)
			{
				GameObject go = PopUpManager.CreateInfoPopUp(Localization.Get("4685"));
				go.transform.SetParent(panelLoginMain.transform, false);
			}
			else
			{
				// 오류 처리
				GameObject go = PopUpManager.CreateInfoPopUp(Localization.Get("4686"));
				go.transform.SetParent(panelLoginMain.transform, false);
			}
		});

	}


	/// <summary>
	/// Reissue needs only a valid email, while login needs both the email and the password to be
	/// valid.
	/// </summary>
	private void updateButton()
	{
		if (_isMailValid)
		{
			_btnReissuePassword.enabled = true;
			_btnReissuePassword.SetState(UIButtonColor.State.Normal, true);
		}
		else
		{
			_btnReissuePassword.enabled = false;
			_btnReissuePassword.SetState(UIButtonColor.State.Disabled, true);
		}

		if (_isMailValid && _isPasswordValid)
		{
			_btnLogin.enabled = true;
			_btnLogin.SetState(UIButtonColor.State.Normal, true);
		}
		else
		{
			_btnLogin.enabled = false;
			_btnLogin.SetState(UIButtonColor.State.Disabled, true);
		}
	}
}
