using UnityEngine;
using Boomlagoon.JSON;

/// <summary>
/// The page of what the next level of a building or research needs (prefab gameObjects[105]): its
/// name and time, and the resources its row asks (columns FOOD..SILVER, RES_IDX names; none = 0).
/// </summary>
public class UIMgrNeedUpgrade : MonoBehaviour
{
	public UILabel lblName;
	public UILabel lblTime;

	JSONObject mNext;
	int mResearchCode;

	public void SetBuildingData(int code, int level)
	{
		mResearchCode = 0;
		Show(code == 0 ? null : ScriptManager.sInstance.GetBuilding(code, level + 1), "Name_code");
	}

	public void SetResearchData(int code, int level)
	{
		mResearchCode = code;
		Show(ScriptManager.sInstance.GetResearch(code, level + 1), "Name_Code");
	}

	void Show(JSONObject next, string nameColumn)
	{
		mNext = next;
		lblName.text = next == null ? string.Empty : Localization.Get(next[nameColumn].Str);
		lblTime.text = next == null ? string.Empty : Common.ConvertSecToTimeString(next["Time"].Long, Common.CONVERT_SEC_TYPE.TYPE1);
	}

	/// <summary>
	/// A next level exists and its requirements (a research's prerequisites) are met: it may be
	/// bought at once with gold.
	/// </summary>
	public bool CanUpgradeNow()
	{
		return mNext != null && (mResearchCode == 0 || GameData.sGameData.CanResearchLearn(mResearchCode));
	}

	/// <summary>
	/// As CanUpgradeNow, and the resources are there.
	/// </summary>
	public bool CanUpgrade()
	{
		if (!CanUpgradeNow())
			return false;
		foreach (Common.RES_IDX res in System.Enum.GetValues(typeof(Common.RES_IDX)))
		{
			JSONValue need = mNext[res.ToString()];
			if (need != null && GameData.sGameData.GetResource(res) < need.Long)
				return false;
		}
		return true;
	}
}
