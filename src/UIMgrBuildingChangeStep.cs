/*
 * Runs a two-step building move. The first ShowInfo call swaps the Source panel for Target. The
 * next call opens a confirm popup wired to the kingdom's move send or cancel, then destroys this
 * object. A newly started instance destroys any previous one.
 */
using UnityEngine;

public class UIMgrBuildingChangeStep : MonoBehaviour
{
	public static UIMgrBuildingChangeStep inst;

	private GameObject Source;
	private GameObject Target;

	private void Start()
	{
		if (inst)
		{
			Destroy(inst.gameObject);
		}
		inst = this;
		Source = Common.FindChildObject(base.gameObject, "Source");
		Target = Common.FindChildObject(base.gameObject, "Target");
	}

	public void ShowInfo()
	{
		if (Target && !Target.activeSelf)
		{
			Source.SetActive(false);
			Target.SetActive(true);
			return;
		}
		if (Target.activeSelf)
		{
			UIMgrMenu.Instance.AddConfirmPopUp(Localization.Get("285"), Localization.Get("2507"), UIMgrKingdom.Instance.SendMoveBuilding, UIMgrKingdom.Instance.SendMoveBuildingCancel, null, string.Empty, string.Empty);
			Destroy(base.gameObject);
			inst = null;
		}
	}
}
