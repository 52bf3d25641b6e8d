using UnityEngine;

/// <summary>
/// A commander's face card: SetShogunCode shows that commander's face on the card's "icon" sprite.
/// </summary>
public class ShogunIconCard : MonoBehaviour
{
	public void SetShogunCode(int code)
	{
		GameObject icon = Common.FindChildObject(gameObject, "icon");
		if (icon != null && icon.GetComponent<UISprite>() != null)
			icon.GetComponent<UISprite>().spriteName = "shogun_face_" + code;
	}
}
