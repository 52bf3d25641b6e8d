using UnityEngine;

/// <summary>
/// The object the native plugins send their messages to. Optional: the menu initialises it when
/// it exists.
/// </summary>
public class PluginMsgHandler : MonoBehaviour
{
	public static PluginMsgHandler inst;

	void Awake()
	{
		inst = this;
	}

	/// <summary>
	/// Keeps the handler across scene loads so the plugins' messages keep reaching it.
	/// </summary>
	public void Init()
	{
		DontDestroyOnLoad(gameObject);
	}
}
