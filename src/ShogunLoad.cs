using UnityEngine;
using System.Collections;

/// <summary>
/// Loads a commander card's picture. The card "s" + n (ShougunCard.param1 + 1) in skin k shows
/// sprite "shogun_n_k_1" from asset bundle "shogun/shogun_n_k_1".
/// </summary>
public class ShogunLoad : MonoBehaviour
{
	public void SetTextLoad(int skin)
	{
		string loadName = "shogun_" + (GetComponent<ShougunCard>().param1 + 1) + "_" + skin + "_1";
		StartCoroutine(LoadSprite(loadName));
	}

	IEnumerator LoadSprite(string loadName)
	{
		IEnumerator load = LoadAssetManager.Instance.LoadSpriteAsync("shogun/" + loadName, loadName, true);
		yield return StartCoroutine(load);
		// The loaded sprite is the coroutine's last Current.
		GetComponent<UI2DSprite>().sprite = (Sprite)load.Current;
	}
}
