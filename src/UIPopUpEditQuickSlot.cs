using UnityEngine;
using System.Collections.Generic;
using Boomlagoon.JSON;

/// <summary>
/// The battle monitor's quick-slot editor (UI_ID.POPUP_EDIT_QUICK_SOT): a button a
/// UIMgrBattleMonitor.QUICK_MENU, named by its code, picks that menu or drops it (its "selected"
/// mark shows which). Save keeps the picked codes, in the order picked, under
/// Common.c_kos_quick_slot and rebuilds the monitor's quick slots.
/// </summary>
public class UIPopUpEditQuickSlot : UIPopUpRoot
{
	List<int> mPicked = new List<int>();

	void Start()
	{
		// The monitor's own default when nothing is saved yet.
		foreach (JSONValue code in JSONArray.Parse(PlayerPrefs.GetString(Common.c_kos_quick_slot, "[0,1,2,3]")))
			mPicked.Add(code.Int);
		RefreshMarks();
	}

	void RefreshMarks()
	{
		foreach (int code in System.Enum.GetValues(typeof(UIMgrBattleMonitor.QUICK_MENU)))
			Common.FindChildObject(gameObject, code.ToString(), "selected").SetActive(mPicked.Contains(code));
	}

	public void OnClickMenu(GameObject go)
	{
		int code = int.Parse(go.name);
		if (!mPicked.Remove(code))
			mPicked.Add(code);
		RefreshMarks();
	}

	public void OnClickSave()
	{
		JSONArray codes = new JSONArray();
		foreach (int code in mPicked)
			codes.Add(code);
		PlayerPrefs.SetString(Common.c_kos_quick_slot, codes.ToString());
		UIMgrBattleMonitor.sInstance.RefreshQuickSlot();
		OnClose();
	}
}
