using UnityEngine;
using System.Collections.Generic;
using Boomlagoon.JSON;

/// <summary>
/// The popup that readies a march (READY_TO_MARCH; mParam is the march mode): my troops, a row
/// (UIMgrPanelTroopToMarch) each, whose icon shows the troop's abilities.
/// </summary>
public class UIPopUpReadyToMarch : UIPopUpRoot
{
	public GameObject goTroop;
	public UITable tblTroops;

	void Start()
	{
		foreach (KeyValuePair<int, long> troop in GameData.sGameData.GetTroops())
		{
			if (troop.Value == 0)
				continue;

			GameObject go = Instantiate(goTroop);
			Common.FindChildObject(go, "lblName").GetComponent<UILabel>().text = Localization.Get(ScriptManager.sInstance.GetUnit(troop.Key)["Name_code"].Str);
			Common.FindChildObject(go, "lblNum").GetComponent<UILabel>().text = Common.ConvertCommaNumber(troop.Value);
			go.GetComponent<UIMgrPanelTroopToMarch>().Init(troop.Key, null);
			go.transform.SetParent(tblTroops.transform, false);
		}

		tblTroops.Reposition();
	}
}
