using UnityEngine;
using Boomlagoon.JSON;

/// <summary>
/// A craftable equipment row of the forge's list (UIMgrForge.panelEquipprefab): the equipment at
/// the grade chosen with the grade buttons.
/// </summary>
public class ControlItemForgeEquipment : MonoBehaviour
{
	/// <summary>
	/// Whether a need can be met: from stock, by composing lower grades, by splitting higher ones.
	/// </summary>
	public enum CheckState
	{
		Ok,
		OkIfComposed,
		OkIfDiscomposed,
		Ng,
	}

	public UISprite icon;
	public UILabel lblName;

	int mCode;

	public void SetCode(int code, int grade)
	{
		mCode = code;
		SetGrade(grade);
	}

	public void SetGrade(int grade)
	{
		JSONObject equipment = ScriptManager.sInstance.GetEquipment(mCode, grade);
		lblName.text = Localization.Get(equipment["Name_code"].Str);
		icon.spriteName = "icon_" + mCode;
	}
}
