using UnityEngine;
using Boomlagoon.JSON;

/// <summary>
/// The forge's weekly-event exchange dialog (UIMgrForge.panelEventDialog): the player stores the
/// event material; once needAmount are stored they trade for the reward. The event is the one of
/// the selected material (its EventKey).
/// </summary>
public class UIForgeEventDialog
{
	public int eventKey;
	public int needAmount;

	GameObject mPanel;
	UIMgrForge mOwner;
	int mOwned;
	int mStored;

	public UIForgeEventDialog(GameObject panel, UIMgrForge owner)
	{
		mPanel = panel;
		mOwner = owner;
	}

	/// <summary>
	/// Shows the dialog and gives the event key to ask the server about.
	/// </summary>
	public int Open()
	{
		mPanel.SetActive(true);
		JSONArray item = mOwner.mSelectedItem;
		eventKey = item == null ? 0 : ScriptManager.sInstance.GetMaterial(item[1].Int)["EventKey"].Int;
		return eventKey;
	}

	/// <summary>
	/// From the event item row [.., .., itemCode, owned, stored, need, period].
	/// </summary>
	public void UpdateInterfaces(int itemCode, int owned, int stored, int need, string period)
	{
		mOwned = owned;
		mStored = stored;
		needAmount = need;
		Common.FindChildObject(mPanel, "panelEquipment").GetComponent<PanelEquipment>().SetCode(itemCode, 1, owned);
		Common.FindChildObject(mPanel, "lblStored").GetComponent<UILabel>().text = stored + "/" + need;
		Common.FindChildObject(mPanel, "lblPeriod").GetComponent<UILabel>().text = period;
	}

	/// <summary>
	/// One, or (plural) as many as are owned and still needed.
	/// </summary>
	public int GetAmountToConsume(bool plural)
	{
		return plural ? Mathf.Min(mOwned, needAmount - mStored) : 1;
	}

	public void Close()
	{
		mPanel.SetActive(false);
	}
}
