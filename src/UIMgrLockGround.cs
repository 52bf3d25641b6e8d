/*
 * Handles the server's reply to a build request on locked ground. A successful unlock destroys the
 * listed buildings and hides one lock region, another success refreshes each returned building,
 * and other result codes show a gold, upgrade-error or generic popup. Awake sets the static
 * instance and opens the upgrade panel.
 */
using UnityEngine;
using Boomlagoon.JSON;

public class UIMgrLockGround : UIMgrBuildingRoot
{
	public static UIMgrLockGround Instance;
	public GameObject currentBuilding;

	void Awake()
	{
		InitRoot(false);

		// Each Awake overwrites Instance, so other code reaches the object that woke last.
		Instance = this;
		currentBuilding = null;

		ChangePanel(uiNeedUpgrade.gameObject, true);
	}

	public override void OnChangePanel()
	{
		base.OnChangePanel();
	}
	
	#region ui callback
	protected override void CallbackBuild(JSONArray json)
	{
		// Index 0 holds the result code. Indexes 1 and 2 are read only when it is 0.
		int result = (int)json[0].Number;

		if (result == 0)
		{
			// if build success, refresh building

			// if unlock ground, remove all lock ground building
			bool unlock = (json[2].Boolean == true);
			if (unlock)
			{
				JSONArray bidList = json[1].Array;

				// Starts at 1, and each matching id overwrites it, so the last match wins: [216,
				// 300] gives 2, and [300] keeps 1.
				int regionIndex = 1;
				for (int j=0; j<bidList.Length; j++)
				{
					int bid = bidList[j].Int;

					UIMgrKingdom.Instance.DestroyBuilding(bid);

					if (bid == 213)
					{
						regionIndex = 1;
					}
					else if (bid == 216)
					{
						regionIndex = 2;
					}
					else if (bid == 219)
					{
						regionIndex = 3;
					}
				}

				// Runs once after the loop, so a reply hides only one region.
				UIMgrKingdom.Instance.HideLockGround(regionIndex);
			}
			else
			{
				JSONArray jsonArray = json[1].Array;
				for (int j = 0; j < jsonArray.Length; j++)
				{
					JSONArray jsonBuilding = jsonArray[j].Array;
					UIMgrKingdom.Instance.RefreshBuilding(jsonBuilding, false, false);
				}
			}

			UIMgrMenu.Instance.ClosePanel();
		}
		else if (result == 2)
		{
			UIMgrMenu.Instance.ShowNoGold();
		}
		else if (result == 3)
		{
			UIMgrMenu.Instance.ShowPanelUpgradeError();
		}
		else
		{
			// Any code other than 0, 2 or 3 lands here, including 1.
			UIMgrMenu.Instance.AddInfoPopUp(Localization.Get("2486"));
		}
	}
	#endregion
}
