using UnityEngine;

/// <summary>
/// One component of type T for the whole game. Instance finds it, or creates it on its own object
/// kept across scene loads; Instance_noneCreate only finds it (null when there is none).
/// </summary>
public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
	static T sInstance;

	public static T Instance
	{
		get
		{
			if (Instance_noneCreate == null)
			{
				sInstance = new GameObject(typeof(T).Name).AddComponent<T>();
				DontDestroyOnLoad(sInstance.gameObject);
			}
			return sInstance;
		}
	}

	public static T Instance_noneCreate
	{
		get
		{
			if (sInstance == null)
				sInstance = FindObjectOfType<T>();
			return sInstance;
		}
	}
}
