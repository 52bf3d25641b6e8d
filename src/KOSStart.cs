using UnityEngine;
using UnityEngine.SceneManagement;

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
