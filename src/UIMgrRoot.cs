using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Base of the full-screen UIs that switch between their own child panels. ChangePanel shows a
/// panel and keeps the one it replaces, so OnBack can return to it.
/// </summary>
public class UIMgrRoot : MonoBehaviour
{
	protected GameObject currentPanel;

	List<GameObject> mHistory = new List<GameObject>();

	/// <summary>
	/// Shows panel instead of the current one and makes it current. The replaced panel is kept for
	/// OnBack when pushHistory is true (false: a tab switch, not a step Back returns from).
	/// </summary>
	public void ChangePanel(GameObject panel, bool pushHistory = true)
	{
		if (currentPanel != null && currentPanel != panel)
		{
			currentPanel.SetActive(false);
			if (pushHistory)
				mHistory.Add(currentPanel);
		}

		currentPanel = panel;
		currentPanel.SetActive(true);
		OnChangePanel();
	}

	/// <summary>
	/// Called after the current panel changed.
	/// </summary>
	public virtual void OnChangePanel()
	{
	}

	/// <summary>
	/// Returns to the previous panel and gives false; gives true when there is none, so the owner
	/// may close this UI.
	/// </summary>
	public virtual bool OnBack()
	{
		if (mHistory.Count == 0)
			return true;

		currentPanel.SetActive(false);
		currentPanel = mHistory[mHistory.Count - 1];
		mHistory.RemoveAt(mHistory.Count - 1);
		currentPanel.SetActive(true);
		OnChangePanel();
		return false;
	}

	/// <summary>
	/// True: this UI may close when all panels are closed at once.
	/// </summary>
	public virtual bool OnAllBack()
	{
		return true;
	}
}
