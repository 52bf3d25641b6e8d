using UnityEngine;

/// <summary>
/// One line of the alliance overview: a caption (localization key) and its value.
/// </summary>
public class ItemProfile : MonoBehaviour
{
	public UILabel lblTitle;
	public UILabel lblValue;

	public void SetInfo(int textKey, string value)
	{
		lblTitle.text = Localization.Get(textKey.ToString());
		lblValue.text = value;
	}
}
