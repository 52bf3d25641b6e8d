using UnityEngine;

/// <summary>
/// Destroys its object once the server time reaches the given Unix time.
/// </summary>
public class AutoDestroyInTimestamp : MonoBehaviour
{
	long mTimestamp;

	public void Init(long unixSeconds)
	{
		mTimestamp = unixSeconds;
	}

	void Update()
	{
		if (GameData.sGameData.GetDBTimestamp() >= mTimestamp)
			Destroy(gameObject);
	}
}
