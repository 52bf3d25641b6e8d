using UnityEngine;

/// <summary>
/// The march a speed-up is for (ITEM_FOR_USE opened on a march worker): its target and its troops.
/// </summary>
public class ControlItemMarchList : MonoBehaviour
{
	public UILabel lblLocation;
	public UILabel lblNumTroops;

	public void SetData(CommonData.MarchInfo info)
	{
		lblLocation.text = Common.ConvertLocation(info.mEmpireCode, info.mX2, info.mY2);
		lblNumTroops.text = Common.ConvertCommaNumber(info.mMyMarchNumTroops);
	}
}
