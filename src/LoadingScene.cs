using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The "Loading" scene after login: creates the menu (it keeps itself across scenes) and loads the
/// kingdom scene. The loading screen stays, blocking the menu's input, until the kingdom data is in.
/// </summary>
public class LoadingScene : MonoBehaviour
{
	public static LoadingScene inst;

	private AsyncOperation mLoading;

	void Awake()
	{
		inst = this;
		DontDestroyOnLoad(gameObject);
	}

	void Start()
	{
		if (UIMgrMenu.Instance == null)
			Instantiate(Resources.Load("panelMenu"));

		mLoading = SceneManager.LoadSceneAsync("kingdom");
	}

	public bool doneAsyncLoading()
	{
		return mLoading != null && mLoading.isDone;
	}

	/// <summary>
	/// The kingdom data is in: the loading screen goes.
	/// </summary>
	public void DisableTitleImage()
	{
		Destroy(gameObject);
	}
}
