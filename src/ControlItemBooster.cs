using UnityEngine;
using Boomlagoon.JSON;

/// <summary>
/// One booster (buff) ability: its icon and name, and the time left on the player's running buff of
/// that ability. GameData.mBuffList rows carry the ability code at [1] and the end time at [5].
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

		// The latest end time among the running buffs of this ability; none leaves the label empty.
		long remain = 0;
		JSONArray buffs = GameData.sGameData.mBuffList;
		for (int i = 0; buffs != null && i < buffs.Length; ++i)
		{
			JSONArray buff = buffs[i].Array;
			if (buff[1].Int == abilityCode && buff[5].Long - GameData.sGameData.GetDBTimestamp() > remain)
			{
				remain = buff[5].Long - GameData.sGameData.GetDBTimestamp();
			}
		}
		lblTime.text = remain > 0 ? Common.ConvertSecToTimeString(remain, Common.CONVERT_SEC_TYPE.TYPE1) : string.Empty;
	}
}
