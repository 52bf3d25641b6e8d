using UnityEngine;
using Boomlagoon.JSON;

/// <summary>
/// The wall panel (UI_ID.WALL), a building panel of the kingdom. Its trap buttons (named
/// "dirCode_trapCode") open the set-trap popup; the popup's requests answer here.
/// </summary>
public class UIMgrWall : UIMgrRoot
{
	public static UIMgrWall sInstance;

	int mTrapCode;		// the trap of the last set-trap popup

	void Awake()
	{
		sInstance = this;
	}

	/// <summary>
	/// A trap button: the set-trap popup for that direction and trap, offering every owned trap of
	/// that kind (the traps owned are GameData.GetTraps rows [code, count]).
	/// </summary>
	public void OnClickSetTrap(GameObject go)
	{
		string[] codes = go.name.Split('_');
		mTrapCode = int.Parse(codes[1]);
		int owned = 0;
		foreach (JSONValue trap in GameData.sGameData.GetTraps())
		{
			if (trap.Array[0].Int == mTrapCode)
				owned = trap.Array[1].Int;
		}
		GameObject popup = UIMgrMenu.Instance.AddPopUp(Common.UI_ID.POPUP_SET_TRAP);
		popup.GetComponent<UIPopUpSetTrap>().SetData(mTrapCode, (Common.DIRECTION_CODE)int.Parse(codes[0]), 0, owned, owned);
	}

	/// <summary>
	/// setTrap reply: [result, traps owned]; a good reply updates the traps owned.
	/// </summary>
	public void CallbackSetTrap(JSONArray json)
	{
		if (json[0].Int == 0 && json.Length > 1)
			GameData.sGameData.UpdateTraps(json[1].Array);
	}

	/// <summary>
	/// removeAllTraps reply: [result, traps owned], as setTrap's.
	/// </summary>
	public void CallbackRemoveAllTraps(JSONArray json)
	{
		CallbackSetTrap(json);
	}

	/// <summary>
	/// The ability info of the trap last chosen.
	/// </summary>
	public void OnClickTrapAbility()
	{
		GameObject popup = UIMgrMenu.Instance.AddPopUp(Common.UI_ID.POPUP_TRAP_ABILITY_INFO);
		popup.GetComponent<UIPopupTrapAbilityInfo>().Init(mTrapCode);
	}
}
