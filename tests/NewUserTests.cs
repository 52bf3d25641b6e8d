using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The new account, from the title's sign-in: terms, kingdom name, country, class, commander and the account's login.
/// </summary>
public class NewUserTests : ScreenTest
{
	const string UI = "title_new/panelNewUser(Clone)/";
	const string CHECK = UI + "panelKingdomName/panelLogin/panelMain/txtUseCheck";

	static void SignIn()
	{
		Click("UIMgrTitle.OnClickSignIn");
		Wait(0.5f);
	}

	static void ToKingdomName()
	{
		SignIn();
		Reply("checkKingdomName", "[0,\"King123\"]");
		Click("UIMgrNewUser.OnClickAgree");
	}

	static void CheckName(string name, string reply)
	{
		ToKingdomName();
		Reply("checkKingdomName", reply);
		GameServer.Received.Clear();
		Input("UIMgrNewUser.mSelectInputName", name);
	}

	static void ToCommanders()
	{
		ToKingdomName();
		Click("UIMgrNewUser.OnClickName");
		Click("UIMgrSelectCountry.OnClickNation", "us");
		Click("UIMgrNewUser.OnClickSetCountry");
		Click("UIMgrNewUser.OnClickSelectClass2");
		Click("UIMgrNewUser.OnClickSetClass");
	}

	static void CreateKingdom(string registerReply)
	{
		ToCommanders();
		Click("UIMgrNewUser.OnClickArrow", "iconArrowR");
		Click("UIMgrNewUser.OnClickSkin", "btnSkin3");
		Click("UIMgrNewUser.OnClickSetShougun");
		Assert.Equal("3966", Label(UI + "popupConfirm(Clone)/lblDesc"));
		Assert.Equal("287", Label(UI + "popupConfirm(Clone)/lblOK"));
		Reply("login", "[0,0,\"uid9\",\"nick\",7,\"pw\",1700000000,1,0,2]");
		Reply("registerPlatformToken", registerReply);
		Click("UIPopUpConfirm.OnClickOK");
	}

	static bool NextEnabled(string panel) { return Go(UI + panel + "/btnNext").GetComponent<UIButton>().isEnabled; }

	[Fact]
	public void SignInOpensTheTermsAndGivesTheButtonsBack()
	{
		SignIn();
		Assert.Equal("4695", Label(UI + "panelTerms/panelText/Scroll View/lblTerm"));
		Assert.True(Shown(UI + "panelTerms/panelText/Scroll View/lblTerm1"));
		Assert.False(Shown(UI + "panelKingdomName"));
		Assert.True(UIMgrTutorial.sInstance.isON);
		Assert.True(Go("title_new/panelTitle/panelLogin/btnSignIn").GetComponent<UIButton>().enabled);
		Assert.True(Go("title_new/panelTitle/panelLogin/btnLogin").GetComponent<UIButton>().enabled);
		Assert.Equal("shogun_11_2_1", Go(UI + "shogunSprite1").GetComponent<UI2DSprite>().sprite.texture.name);
		NoErrors();
	}

	[Fact]
	public void NewAccountOpensTheTermsAtOnce()
	{
		Click("UIMgrTitle.OnClickNewAccount");
		Assert.Equal("4695", Label(UI + "panelTerms/panelText/Scroll View/lblTerm"));
		NoErrors();
	}

	[Fact]
	public void PrivacyTabShowsThePrivacyText()
	{
		SignIn();
		Click("UIMgrNewUser.OnClickPrivacy");
		Assert.Equal("1810", Label(UI + "panelTerms/panelText/Scroll View/lblTerm"));
		Assert.False(Shown(UI + "panelTerms/panelText/Scroll View/lblTerm1"));
		Assert.Equal("034_btnTap1", Go(UI + "panelTerms/btnPrivacy").GetComponent<UIButton>().normalSprite);
		Click("UIMgrNewUser.OnClickTerms");
		Assert.Equal("4695", Label(UI + "panelTerms/panelText/Scroll View/lblTerm"));
	}

	[Fact]
	public void AgreeOpensTheKingdomNameWithTheSuggestedName()
	{
		ToKingdomName();
		Assert.Equal("{\"updateOnly\":true}", Sent("checkKingdomName"));
		Assert.False(Shown(UI + "panelTerms"));
		Assert.Equal("King123", Label(UI + "panelKingdomName/panelLogin/panelMain/inputName/Label"));
		NoErrors();
	}

	[Fact]
	public void DisagreeOnTheTermsStaysThere()
	{
		SignIn();
		Click("UIMgrNewUser.OnClickDisagree");
		Assert.True(Shown(UI + "panelTerms"));
	}

	[Fact]
	public void FreeNameIsShownGreenAndEnablesNext()
	{
		CheckName("MyKingdom", "[0]");
		Assert.Equal("{\"kingdomName\":\"MyKingdom\"}", Sent("checkKingdomName"));
		Assert.Equal("3479", Label(CHECK));
		Assert.Equal((Color)new Color32(0, 255, 0, 255), Go(CHECK).GetComponent<UILabel>().color);
		Assert.True(NextEnabled("panelKingdomName"));
		Assert.True(Go(UI + "panelKingdomName/btnBack").GetComponent<UIButton>().isEnabled);
		NoErrors();
	}

	[Fact]
	public void TakenOrUnusableNameOrNoAnswerIn15SecondsIsShownRedAndDisablesNext()
	{
		CheckName("MyKingdom", "[1]");
		Assert.Equal("3480", Label(CHECK));
		Assert.Equal((Color)new Color32(255, 0, 0, 255), Go(CHECK).GetComponent<UILabel>().color);
		Assert.False(NextEnabled("panelKingdomName"));
		foreach (var (reply, key) in new[] { ("[2]", "3482"), ("[3]", "3480") })
		{
			Reply("checkKingdomName", reply);
			Input("UIMgrNewUser.mSelectInputName", "MyKingdom");
			Assert.Equal(key, Label(CHECK));
			Assert.False(NextEnabled("panelKingdomName"));
		}
		Reply("checkKingdomName", null);
		Input("UIMgrNewUser.mSelectInputName", "MyKingdom");
		Wait(16);
		Assert.Equal("3482", Label(CHECK));
		Assert.True(Go(UI + "panelKingdomName/btnBack").GetComponent<UIButton>().isEnabled);
	}

	[Fact]
	public void TooLongTooShortOrFullWidthNameIsRejectedWithoutAsking()
	{
		CheckName("ABCDEFGHIJKLMN", "[0]");
		foreach (string name in new[] { "ABCDEFGHIJKLMN", "AB", "ＡＢＣＤ" })
		{
			Input("UIMgrNewUser.mSelectInputName", name);
			Assert.Equal("3482", Label(CHECK));
			Assert.Null(Sent("checkKingdomName"));
			Assert.False(NextEnabled("panelKingdomName"));
		}
	}

	[Fact]
	public void NextWithAFreeNameOpensTheCountriesWithJapanFirst()
	{
		ToKingdomName();
		Click("UIMgrNewUser.OnClickName");
		Transform grid = Live<UIMgrSelectCountry>().grid.transform;
		Assert.Equal(195, grid.childCount);
		Assert.Equal("jp", grid.GetChild(0).name);
		Assert.True(grid.GetChild(0).Find("check").gameObject.activeSelf);
		Assert.False(grid.Find("us/check").gameObject.activeSelf);
		Assert.Equal("flag_us", grid.Find("us/sprFlag").GetComponent<UISprite>().spriteName);
		Assert.Equal("jp", Live<UIMgrSelectCountry>().mCurrentNationCode);
		NoErrors();
	}

	[Fact]
	public void NextWithATakenNameStaysOnTheName()
	{
		CheckName("MyKingdom", "[1]");
		Click("UIMgrNewUser.OnClickName");
		Assert.True(Shown(UI + "panelKingdomName"));
		Assert.False(Shown(UI + "panelSelectCountry"));
	}

	[Fact]
	public void BackFromTheNameReturnsToTheTerms()
	{
		ToKingdomName();
		Click("UIMgrNewUser.OnBackName");
		Assert.True(Shown(UI + "panelTerms"));
		Assert.False(Shown(UI + "panelKingdomName"));
	}

	[Fact]
	public void ClickedFlagBecomesTheCountry()
	{
		ToKingdomName();
		Click("UIMgrNewUser.OnClickName");
		Click("UIMgrSelectCountry.OnClickNation", "us");
		Transform grid = Live<UIMgrSelectCountry>().grid.transform;
		Assert.True(grid.Find("us/check").gameObject.activeSelf);
		Assert.False(grid.Find("jp/check").gameObject.activeSelf);
		Assert.Equal("us", Live<UIMgrSelectCountry>().mCurrentNationCode);
	}

	[Fact]
	public void ClassChoiceEnablesNextAndOpensItsCommanders()
	{
		ToKingdomName();
		Click("UIMgrNewUser.OnClickName");
		Click("UIMgrNewUser.OnClickSetCountry");
		Assert.False(NextEnabled("panelSelectClass"));
		Click("UIMgrNewUser.OnClickSelectClass4");
		Assert.True(NextEnabled("panelSelectClass"));
		Assert.True(Shown(UI + "panelSelectClass/btnClass4/iconCheckClass4"));
		Assert.False(Shown(UI + "panelSelectClass/btnClass1/iconCheckClass1"));
		Click("UIMgrNewUser.OnClickSetClass");
		Assert.True(Shown(UI + "panelSelectShogun4"));
		Assert.False(Shown(UI + "panelSelectClass"));
		NoErrors();
	}

	[Fact]
	public void CommanderCarouselFollowsTheArrowsAndSkin()
	{
		ToCommanders();
		string panel = UI + "panelSelectShogun2/";
		Assert.Equal("dot_black", Go(panel + "panelPaging/Grid/p2").GetComponent<UISprite>().spriteName);
		Assert.False(Shown(panel + "panelArrow/iconArrowL"));
		Assert.True(Shown(panel + "frameSkin/btnSkin2/Sprite"));
		Click("UIMgrNewUser.OnClickArrow", "iconArrowR");
		Assert.Equal(5, GameData.sGameData.mSelectedShogunCode);
		Assert.Equal("dot_white", Go(panel + "panelPaging/Grid/p2").GetComponent<UISprite>().spriteName);
		Assert.Equal("dot_black", Go(panel + "panelPaging/Grid/p6").GetComponent<UISprite>().spriteName);
		Assert.True(Shown(panel + "panelArrow/iconArrowL"));
		Assert.Equal(120, ((Color32)Go(panel + "panelShoguns/panelShogunList/s2").GetComponent<UI2DSprite>().color).a);
		Click("UIMgrNewUser.OnClickSkin", "btnSkin3");
		Assert.True(Shown(panel + "frameSkin/btnSkin3/Sprite"));
		Assert.False(Shown(panel + "frameSkin/btnSkin2/Sprite"));
		Assert.Equal(3, GameData.sGameData.mSelectedShogunSkin);
		Assert.Equal("shogun_6_3_1", Go(panel + "panelShoguns/panelShogunList/s6").GetComponent<UI2DSprite>().sprite.texture.name);
		NoErrors();
	}

	[Fact]
	public void CreateKingdomSendsTheChoicesAndGoesToLoading()
	{
		CreateKingdom("[0]");
		string sent = Sent("login");
		Assert.Contains("\"kingdomName\":\"King123\"", sent);
		Assert.Contains("\"shogunCode\":5", sent);
		Assert.Contains("\"countryCode\":\"us\"", sent);
		Assert.Contains("\"skin\":3", sent);
		Assert.Contains("\"new\":1", sent);
		Assert.Contains("\"platformCode\":" + (int)PlatformCode.Helpshift, Sent("registerPlatformToken"));
		Wait(0.3f);
		Assert.Null(Live<UIMgrTitle>());
		Assert.NotNull(Live<LoadingScene>());
		Assert.Equal(GameData.sGameData.helpshiftId, PlayerPrefs.GetString("pp_key_helpshift_id", ""));
		Assert.Equal(2, GameData.sGameData.mMyEmpireCode);
		Assert.True(UIMgrTutorial.sInstance.isON);
		Assert.Equal(UIMgrTutorial.STEP.CREATING_KINGDOM, UIMgrTutorial.sInstance.mStep);
		NoErrors();
	}

	[Fact]
	public void RefusedTokenRegistrationStaysOnTheCommanders()
	{
		CreateKingdom("[1]");
		Wait(0.3f);
		Assert.NotNull(Live<UIMgrTitle>());
		Assert.True(Shown(UI + "panelSelectShogun2"));
	}

	[Fact]
	public void BackOnTheTermsClosesTheNewAccount()
	{
		SignIn();
		Click("UIMgrNewUser.OnClickBack");
		Assert.Null(Go(UI + "panelTerms"));
		Assert.Null(UIMgrNewUser.sInstance);
		NoErrors();
	}
}
