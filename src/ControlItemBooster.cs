using UnityEngine;

/// <summary>
/// One booster (buff) ability: its icon and name, and the time left on the player's running buff of
/// that ability (GameData.GetBuff).
/// </summary>
public class ControlItemBooster : MonoBehaviour
{
	public int mAbilityCode;

	public UISprite icon;
	public UILabel lblName;
	public UILabel lblTime;

	public void SetData(int abilityCode)
	{
		mAbilityCode = abilityCode;

		icon.spriteName = "icon_booseter_" + abilityCode;
		lblName.text = Localization.Get(ScriptManager.sInstance.GetAbility(abilityCode)["Name_code"].Str);

		// No running buff of this ability leaves the label empty.
		long remain = GameData.sGameData.GetBuff((Common.ABILITY_CODE)abilityCode);
		lblTime.text = remain > 0 ? Common.ConvertSecToTimeString(remain, Common.CONVERT_SEC_TYPE.TYPE1) : string.Empty;
	}
}
