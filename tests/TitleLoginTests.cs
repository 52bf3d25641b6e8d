using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// A test that looks at objects of the screen that may be hidden.
/// </summary>
public abstract class ScreenTest : GameTest
{
	/// <summary>
	/// The object at that path (from a live root's name), active or not, or null.
	/// </summary>
	protected static GameObject Go(string path)
	{
		foreach (GameObject root in Player.AllObjects().Where(g => g.transform.parent == null))
		{
			Transform t = path.StartsWith(root.name + "/") ? root.transform.Find(path.Substring(root.name.Length + 1)) : null;
			if (t != null)
				return t.gameObject;
		}
		return null;
	}

	protected static bool Shown(string path) { GameObject go = Go(path); return go != null && go.activeInHierarchy; }
}

/// <summary>
/// The title, the e-mail login and its reply, the password reissue and the reconnect popup, from the start.
/// </summary>
public class TitleLoginTests : ScreenTest
{
	const string OK = "[0,2,\"a@b.cd\",\"nick\",7,\"secret\",1700000000,0,0,2]";

	/// <summary>
	/// The game starts again with these saved credentials (as after a quit), the login reply already set.
	/// </summary>
	static void Restart(string reply, string uid, string tmpUid = null)
	{
		Player.Reset();
		GameServer.Reset();
		PlayerPrefs.SetInt("kos_cbt_site_code_1", 2);
		PlayerPrefs.SetString("kos_cbt_site_uid_1", uid);
		PlayerPrefs.SetString("kos_cbt_site_passwd_1", "secret");
		if (tmpUid != null)
		{
			PlayerPrefs.SetInt("kos_cbt_site_code_1_tmp", 1);
			PlayerPrefs.SetString("kos_cbt_site_uid_1_tmp", tmpUid);
		}
		Reply("login", reply);
		new GameObject("KOSStart").AddComponent<KOSStart>();
		Wait(0.3f);
	}

	static void OpenLogin(string email = "a@b.cd", string passwd = "secret")
	{
		Click("UIMgrTitle.OnClickLogin");
		Input("UIMgrLogin.inputEmail", email);
		Input("UIMgrLogin.inputPassword", passwd);
	}

	static void SendLogin(string reply)
	{
		OpenLogin();
		Reply("login", reply);
		Click("UIMgrLogin.OnClickSendLogin");
	}

	static bool Enabled(string button) { return Go("title_new/panelLogin(Clone)/panelLogin2/panelLogin3/" + button).GetComponent<UIButton>().isEnabled; }

	static bool ReissueEnabled() { return Go("title_new/panelLogin(Clone)/panelLogin2/panelReIssuePasswd/_btnReissuePassword").GetComponent<UIButton>().isEnabled; }

	static void AssertInLoading()
	{
		Assert.Null(Live<UIMgrTitle>());
		Assert.NotNull(Live<LoadingScene>());
	}

	[Fact]
	public void TitleShowsVersionAndLoginButtonsWithoutSavedAccount()
	{
		Assert.Equal("[OTHER] Ver. 1.0.0 ", Label("title_new/lblVersion"));
		Assert.True(Shown("title_new/panelTitle/panelLogin/btnSignIn"));
		Assert.True(Shown("title_new/panelTitle/panelLogin/btnLogin"));
		Assert.False(Shown("title_new/panelLoading"));
		Assert.Null(Sent("login"));
		NoErrors();
	}

	[Fact]
	public void SavedAccountLogsInByItselfAndGoesToLoading()
	{
		Restart(OK, "a@b.cd");
		Assert.Contains("\"autoLogin\":1", Sent("login"));
		Assert.Contains("\"siteUID\":\"a@b.cd\"", Sent("login"));
		AssertInLoading();
		Assert.True(GameData.sGameData.loggedIn);
		Assert.Equal(2, GameData.sGameData.mMyEmpireCode);
		NoErrors();
	}

	[Fact]
	public void FailedAutoLoginShowsTheTitleButtons()
	{
		Restart("[1]", "a@b.cd");
		Assert.True(Shown("title_new/panelTitle/panelLogin"));
		Assert.False(Shown("title_new/panelLoading"));
		NoErrors();
	}

	[Fact]
	public void FailedTemporaryAccountLogsInAgainWithTheSavedOne()
	{
		Restart("[9]", "a@b.cd", "guest");
		Assert.Contains("\"siteUID\":\"guest\"", GameServer.Received[0].data);
		Assert.Equal(2, GameServer.Received.Count(r => r.name == "login"));
		Assert.Contains("\"siteUID\":\"a@b.cd\"", Sent("login"));
		Assert.Contains("\"autoLogin\":0", Sent("login"));
		Assert.False(GameData.sGameData.isTemporary);
	}

	[Fact]
	public void LoginOpensTheEmailLoginPanel()
	{
		Click("UIMgrTitle.OnClickLogin");
		Assert.False(Shown("title_new/panelTitle/panelLogin"));
		Assert.Equal("3132", Label("title_new/panelLogin(Clone)/panelLogin2/panelLogin3/lblResult2"));
		Assert.False(Shown("title_new/panelLogin(Clone)/panelLogin2/panelReIssuePasswd"));
		Assert.False(Shown("title_new/panelLogin(Clone)/panelLogin2/panelLogin3/_btnGameCenter"));
		Assert.Equal(250, Go("title_new/panelLogin(Clone)/panelLogin2/panelLogin3/_btnFacebook").GetComponent<UISprite>().rightAnchor.absolute);
		Assert.False(Enabled("_btnLogin"));
		Assert.False(ReissueEnabled());
		NoErrors();
	}

	[Fact]
	public void EmailLoginIsSentAndReachesLoading()
	{
		SendLogin(OK);
		string sent = Sent("login");
		Assert.Contains("\"siteCode\":2", sent);
		Assert.Contains("\"siteUID\":\"a@b.cd\"", sent);
		Assert.Contains("\"passwd\":\"secret\"", sent);
		Assert.Contains("\"autoLogin\":0", sent);
		AssertInLoading();
		Assert.Equal(2, PlayerPrefs.GetInt("kos_cbt_site_code_1", 0));
		Assert.Equal("a@b.cd", PlayerPrefs.GetString("kos_cbt_site_uid_1", ""));
		Assert.False(UIMgrTutorial.sInstance.isON);
		NoErrors();
	}

	[Fact]
	public void NewAccountLoginTurnsTheTutorialOnAndSavesNothing()
	{
		SendLogin("[0,2,\"a@b.cd\",\"nick\",7,\"secret\",1700000000,1,0,1]");
		AssertInLoading();
		Assert.True(UIMgrTutorial.sInstance.isON);
		Assert.Equal(0, PlayerPrefs.GetInt("kos_cbt_site_code_1", 0));
	}

	[Fact]
	public void LoginIsSentOnceWhileWaitingForTheReply()
	{
		OpenLogin();
		Click("UIMgrLogin.OnClickSendLogin");
		Click("UIMgrLogin.OnClickSendLogin");
		Assert.Single(GameServer.Received, r => r.name == "login");
	}

	[Fact]
	public void LoginCanBeSentAgainAfterAnError()
	{
		SendLogin("[3]");
		Click("UIMgrLogin.OnClickSendLogin");
		Assert.Equal(2, GameServer.Received.Count(r => r.name == "login"));
	}

	[Fact]
	public void LoginResults1And4ShowTheErrorPopupAndForgetTheAccount()
	{
		PlayerPrefs.SetInt("kos_cbt_site_code_1", 2);
		SendLogin("[1]");
		Assert.Equal("4805", Label("title_new/popupInfo(Clone)/lblDesc"));
		Assert.Equal("285", Label("title_new/popupInfo(Clone)/lblTitle"));
		Assert.Equal(0, PlayerPrefs.GetInt("kos_cbt_site_code_1", 0));
		Click("UIPopUpInfo.OnClickOK");
		Wait(0.1f);
		Assert.Null(Live<UIPopUpInfo>());
		Reply("login", "[4]");
		Click("UIMgrLogin.OnClickSendLogin");
		Assert.Equal("4805", Label("title_new/popupInfo(Clone)/lblDesc"));
		NoErrors();
	}

	[Fact]
	public void LoginResult2ShowsWrongPasswordInRedAndForgetsTheAccount()
	{
		PlayerPrefs.SetInt("kos_cbt_site_code_1", 2);
		SendLogin("[2]");
		UILabel label = Go("title_new/panelLogin(Clone)/panelLogin2/panelLogin3/lblResult2").GetComponent<UILabel>();
		Assert.Equal("4688", label.text);
		Assert.Equal((Color)new Color32(195, 29, 0, 255), label.color);
		Assert.Equal(0, PlayerPrefs.GetInt("kos_cbt_site_code_1", 0));
		Assert.NotNull(Live<UIMgrTitle>());
	}

	[Fact]
	public void LoginResult3ShowsItsMessageAndKeepsTheAccount()
	{
		PlayerPrefs.SetInt("kos_cbt_site_code_1", 2);
		SendLogin("[3]");
		Assert.Equal("4689", Label("title_new/panelLogin(Clone)/panelLogin2/panelLogin3/lblResult2"));
		Assert.Equal(2, PlayerPrefs.GetInt("kos_cbt_site_code_1", 0));
	}

	[Fact]
	public void ValidEmailAndPasswordEnableTheButtonsAndABadEmailOrAShortPasswordNot()
	{
		OpenLogin("a@b", "12345");
		Assert.False(ReissueEnabled());
		Assert.False(Enabled("_btnLogin"));
		Input("UIMgrLogin.inputEmail", "a@b.cd");
		Assert.True(ReissueEnabled());
		Assert.True(Enabled("_btnLogin"));
		Assert.Equal("12345", Label("title_new/panelLogin(Clone)/panelLogin2/panelLoginMain/inputPassword/Label"));
		Input("UIMgrLogin.inputPassword", "1234");
		Assert.True(ReissueEnabled());
		Assert.False(Enabled("_btnLogin"));
	}

	[Fact]
	public void ReissuePanelsSwitchWithoutSending()
	{
		Click("UIMgrTitle.OnClickLogin");
		Click("UIMgrTitle.OnClickPasswdReIssue");
		Assert.False(Shown("title_new/panelLogin(Clone)/panelLogin2/panelLogin3"));
		Assert.Equal("20", Label("title_new/panelLogin(Clone)/panelLogin2/panelReIssuePasswd/lblResult3"));
		Click("UIMgrTitle.OnClickBackToLogin");
		Assert.Equal("3132", Label("title_new/panelLogin(Clone)/panelLogin2/panelLogin3/lblResult2"));
		Assert.False(Shown("title_new/panelLogin(Clone)/panelLogin2/panelReIssuePasswd"));
		Click("UIMgrTitle.OnClickPasswdReIssue");
		Click("UIMgrTitle.OnClickSendPasswdReIssue");
		Assert.Equal("22", Label("title_new/panelLogin(Clone)/panelLogin2/panelLogin3/lblResult2"));
		Assert.Null(Sent("resetPassword"));
	}

	[Fact]
	public void ReissueRequestShowsItsAnswerOrItsError()
	{
		OpenLogin();
		Click("UIMgrTitle.OnClickPasswdReIssue");
		Reply("resetPassword", "[0]");
		Click("UIMgrLogin.OnReissuePassword");
		Assert.Equal("{\"email\":\"a@b.cd\"}", Sent("resetPassword"));
		Assert.Equal("4685", Label("title_new/panelLogin(Clone)/panelLogin2/panelLoginMain/popupInfo(Clone)/lblDesc"));
		Click("UIPopUpInfo.OnClickOK");
		Reply("resetPassword", "[1]");
		Click("UIMgrLogin.OnReissuePassword");
		Assert.Equal("4686", Label("title_new/panelLogin(Clone)/panelLogin2/panelLoginMain/popupInfo(Clone)/lblDesc"));
	}

	[Fact]
	public void TitleBackHidesTheLoginPanel()
	{
		Click("UIMgrTitle.OnClickLogin");
		Click("UIMgrTitle.OnClickBackToTitle");
		Assert.True(Shown("title_new/panelTitle/panelLogin"));
		Assert.False(Shown("title_new/panelLogin(Clone)/panelLogin2"));
		Assert.NotNull(Go("title_new/panelLogin(Clone)"));
	}

	[Fact]
	public void LoginBackClosesTheLoginScreen()
	{
		Click("UIMgrTitle.OnClickLogin");
		Click("UIMgrLogin.OnClickBackToTitle");
		Assert.True(Shown("title_new/panelTitle/panelLogin"));
		Assert.Null(Go("title_new/panelLogin(Clone)"));
		Click("UIMgrTitle.OnClickLogin");
		Assert.Equal("3132", Label("title_new/panelLogin(Clone)/panelLogin2/panelLogin3/lblResult2"));
		NoErrors();
	}

	[Fact]
	public void HelpOpensWithoutRequest()
	{
		Click("UIMgrTitle.OnClickHelp");
		Assert.Empty(GameServer.Received);
		NoErrors();
	}

	[Fact]
	public void FacebookSignInSendsTheLoginWithItsPlatform()
	{
		OpenLogin();
		Click("UIMgrLogin.OnClickFacebookLogin");
		Assert.Contains("\"platformCode\":" + (int)PlatformCode.Facebook, Sent("login"));
		Assert.Contains("\"siteUID\":\"a@b.cd\"", Sent("login"));
	}

	[Fact]
	public void TheLoginButtonDisabledByABadEmailSendsNothing()
	{
		OpenLogin("not-an-email");
		Click("UIMgrLogin.OnClickSendLogin");
		Assert.Null(Sent("login"));
	}

	// The Game Center button is hidden (UIMgrLogin.Awake), so nothing on the screen sends its login.
	[Fact]
	public void AHandlerThatNoShownButtonSendsIsRefused()
	{
		OpenLogin();
		ArgumentException e = Assert.Throws<ArgumentException>(() => Click("UIMgrLogin.OnClickGameCenterLogin"));
		Assert.Equal("no button sends UIMgrLogin.OnClickGameCenterLogin", e.Message);
		Assert.Null(Sent("login"));
	}

	[Fact]
	public void ReconnectPopupShowsOnADisconnectAndGoesOnceConnectedAndLoggedInAgain()
	{
		Enter();
		Push("disconnect", "null");
		UIPopUpReconnect reconnect = Live<UIPopUpReconnect>();
		Assert.NotNull(reconnect);
		Assert.Same(reconnect.gameObject, KOSStart.sInstance.goLoadingPopUp);
		Assert.Contains("\"autoLogin\":1", Sent("login"));
		Wait(5);
		Assert.Equal(0.9f, reconnect.barLoading.value, 3);
		Push("open", "null");
		Wait(1);
		Assert.Null(Live<UIPopUpReconnect>());
		Assert.Null(KOSStart.sInstance.goLoadingPopUp);
		NoErrors();
	}
}
