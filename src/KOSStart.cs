using UnityEngine;
using UnityEngine.SceneManagement;
using Boomlagoon.JSON;
using SocketIO;

/// <summary>
/// The game's boot object. It creates the singletons every scene uses, under itself and kept
/// across scene loads, reads the tables from the shipped data and opens the title.
/// </summary>
public class KOSStart : MonoBehaviour
{
	public static KOSStart sInstance;

	public GameObject goLoadingPopUp;		// the reconnect popup (UIPopUpReconnect) while it shows

	void Awake()
	{
		sInstance = this;
		DontDestroyOnLoad(gameObject);

		Common.isLocalData = true;
		Common.isBtlMonitor = true;

		Create<Common>();
		Create<GameData>();
		Create<Network>().host = Common.GS_ADDRESS.LOCAL;
		Create<ScriptManager>();
		Create<KingdomManager>();
		Create<SoundManager>();
		Create<UIMgrTutorial>();
		Instantiate(Resources.Load("KOSResources"), transform);
		Instantiate(Resources.Load("UIMgrIndicator"), transform);

		SceneManager.LoadScene("title_new");
	}

	void Start()
	{
		Network.sNetwork.mSocket.On("disconnect", OnDisconnect);
	}

	/// <summary>
	/// The connection dropped in the game: the reconnect popup shows while the login is sent again
	/// with the stored account; the menu reloads the kingdom and tells the popup when the socket is open.
	/// </summary>
	void OnDisconnect(SocketIOEvent e)
	{
		if (UIMgrMenu.Instance == null || goLoadingPopUp != null)
			return;

		goLoadingPopUp = Instantiate(KOSResources.sKOSResources.uiObjects[(int)Common.UI_ID.POPUP_RECONNECT]);

		JSONObject jsonParam = new JSONObject();
		jsonParam.Add("siteCode", (double)GameData.sGameData.siteCode);
		jsonParam.Add("siteUID", GameData.sGameData.siteUID);
		jsonParam.Add("passwd", GameData.sGameData.passwd);
		jsonParam.Add("nationCode", Localization.language);
		jsonParam.Add("autoLogin", 1);
		LoginWrapper.Login(jsonParam, (json) => {
			if (goLoadingPopUp != null)
				goLoadingPopUp.GetComponent<UIPopUpReconnect>().OnFinishLogin();
		});
	}

	T Create<T>() where T : Component
	{
		GameObject go = new GameObject(typeof(T).Name);
		go.transform.SetParent(transform, false);
		return go.AddComponent<T>();
	}

	/// <summary>
	/// The reconnect popup's bar is full: the popup goes.
	/// </summary>
	public void OnFinishReconnect()
	{
		Destroy(goLoadingPopUp);
		goLoadingPopUp = null;
	}
}
