using UnityEngine;
using Boomlagoon.JSON;

/// <summary>
/// A craftable equipment row of the forge's list (UIMgrForge.panelEquipprefab): the equipment at
/// the grade chosen with the grade buttons. Its craft button checks the needs first.
/// Server command: craftEquipment {equipmentCode, grade}, answered into
/// UIMgrForge.CallbackCraftEquipment.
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
	public UILabel lblNeed;

	int mCode;
	int mGrade;

	public void SetCode(int code, int grade)
	{
		mCode = code;
		SetGrade(grade);
	}

	public void SetGrade(int grade)
	{
		mGrade = grade;
		JSONObject equipment = ScriptManager.sInstance.GetEquipment(mCode, grade);
		lblName.text = Localization.Get(equipment["Name_code"].Str);
		icon.spriteName = "icon_" + mCode;
		lblNeed.text = string.Empty;
	}

	/// <summary>
	/// A need that cannot be met (Ng) shows and nothing is sent; a material that composing lower
	/// grades gives opens the compose dialog on the grade below, one that splitting gives opens it
	/// in split mode on the nearest higher grade held; else the craft is asked for.
	/// </summary>
	public void OnClickCraft()
	{
		JSONObject equipment = ScriptManager.sInstance.GetEquipment(mCode, mGrade);
		int composeCode = 0;
		int composeGrade = 0;
		for (int i = 0; i < 4; i++)
		{
			int key = equipment["need_code_" + i].Int;
			int value = equipment["need_value_" + i].Int;
			if (key == 0)
				continue;

			if (key == (int)ResourceCodes.SILVER)
			{
				if (UIMgrForge.GetSilver() < value)
				{
					lblNeed.text = Common.ConvertCommaNumber(UIMgrForge.GetSilver()) + "/" + Common.ConvertCommaNumber(value);
					return;
				}
				continue;
			}

			int[] amountOfLevels = new int[5];
			for (int j = 0; j < amountOfLevels.Length; j++)
				amountOfLevels[j] = GameData.sGameData.GetNumMaterials(key, j + 1);

			CheckState state = UIMgrForge.GetCheckState(mGrade, amountOfLevels, value);
			if (state == CheckState.Ng)
			{
				lblNeed.text = Localization.Get(ScriptManager.sInstance.GetMaterial(key)["Name_code"].Str) + " " + amountOfLevels[mGrade - 1] + "/" + value;
				return;
			}
			if (state != CheckState.Ok && composeCode == 0)
			{
				composeCode = key;
				composeGrade = state == CheckState.OkIfComposed ? mGrade - 1 : mGrade + 1;
				while (composeGrade > mGrade && amountOfLevels[composeGrade - 1] == 0)
					composeGrade++;
			}
		}

		if (composeCode != 0)
		{
			UIMgrForge.Instance.OpenComposeMenuDialog(Common.GetInvenCode(composeCode), composeCode, composeGrade);
			UIMgrForge.Instance.SetDiscomposeModeOfDialog(composeGrade > mGrade);
			return;
		}

		JSONObject obj = new JSONObject();
		obj.Add("equipmentCode", mCode);
		obj.Add("grade", mGrade);
		Network.sNetwork.Send("craftEquipment", obj, UIMgrForge.Instance.CallbackCraftEquipment);
	}
}
