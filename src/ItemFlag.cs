using UnityEngine;

/// <summary>
/// A nation's flag: sprite "flag_" + nation code, a selection mark and, when Init gets one, a click
/// handler on its UIButton.
/// </summary>
public class ItemFlag : MonoBehaviour
{
	public UISprite sprFlag;
	public GameObject check;

	public string Nation { get; private set; }

	public void Init(string nationCode, EventDelegate onClick)
	{
		Nation = nationCode;
		sprFlag.spriteName = "flag_" + nationCode;
		if (onClick != null)
			EventDelegate.Add(GetComponent<UIButton>().onClick, onClick);
	}

	public void Check()
	{
		check.SetActive(true);
	}

	public void UnCheck()
	{
		check.SetActive(false);
	}
}
