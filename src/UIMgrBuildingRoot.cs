using UnityEngine;
using System.Collections;
using Boomlagoon.JSON;

/// <summary>
/// Base of the building screens (academy, farm, forge, storage, watchtower, ...): a UIMgrRoot
/// opened for the building on the slot GameData.mCurrentPositionCode. It adds the top bar (uiTop:
/// the building's name and level and its build buttons) and the page of what the next level needs
/// (uiNeedUpgrade) and of its level table (uiInformation), and sends the build, destroy and cancel
/// requests of the building.
/// </summary>
public class UIMgrBuildingRoot : UIMgrRoot
{
	protected KingdomGround mKingdomGround;
	protected UIMgrBuildingTop uiTop;
	protected UIMgrNeedUpgrade uiNeedUpgrade;
	protected UIMgrBuildingInformation uiInformation;
	protected UIButton btnDestroy;

	/// <summary>
	/// Takes the slot the menu opened this screen for and adds the top bar and the need-upgrade
	/// page. isGround: an empty plot, where nothing is chosen yet to build; the choice goes on a
	/// copy of the slot, so that the plot stays empty until the build reply fills it.
	/// </summary>
	protected void InitRoot(bool isGround)
	{
		UIMgrKingdom.Instance.dicGrounds.TryGetValue(GameData.sGameData.mCurrentPositionCode, out mKingdomGround);
		if (isGround && mKingdomGround != null)
			mKingdomGround = (KingdomGround)Instantiate(mKingdomGround, transform);

		uiTop = Instantiate(KOSResources.sKOSResources.gameObjects[(int)Common.GAME_OBJECT.PANEL_BUILDING_TOP]).GetComponent<UIMgrBuildingTop>();
		uiTop.transform.SetParent(transform, false);
		uiTop.SetData(mKingdomGround);
		Wire(uiTop.panelHome, "btnUpgrade", "OnClickUpgrade");
		Wire(uiTop.panelHome, "btnInformation", "OnClickInformation");
		Wire(uiTop.panelUpgrade, "btnUpgrade", "OnClickBuild");
		Wire(uiTop.panelUpgrade, "btnUpgradeNow", "OnClickBuildNow");

		uiNeedUpgrade = Instantiate(KOSResources.sKOSResources.gameObjects[(int)Common.GAME_OBJECT.PANEL_NEED]).GetComponent<UIMgrNeedUpgrade>();
		uiNeedUpgrade.transform.SetParent(transform, false);
		uiNeedUpgrade.gameObject.SetActive(false);
		if (isGround)
			uiTop.GoNone();
		else if (mKingdomGround != null)
			uiNeedUpgrade.SetBuildingData(mKingdomGround.BuildingCode, mKingdomGround.BuildingLevel);
	}

	void Wire(GameObject panel, string button, string method)
	{
		EventDelegate ed = new EventDelegate();
		ed.SetEx(this, method, null);
		EventDelegate.Add(Common.FindChildObject(panel, button).GetComponent<UIButton>().onClick, ed);
	}

	protected void DestroyRoot()
	{
		StopAllCoroutines();
	}

	/// <summary>
	/// The top bar follows the page: the upgrade buttons on the need-upgrade page, else the
	/// building's home (nothing on an empty plot).
	/// </summary>
	public override void OnChangePanel()
	{
		if (uiTop == null)
			return;
		if (currentPanel == uiNeedUpgrade.gameObject)
			uiTop.GoUpgrade();
		else if (mKingdomGround == null || mKingdomGround.BuildingCode == 0)
			uiTop.GoNone();
		else
			uiTop.GoHome();
	}

	/// <summary>
	/// The building of this slot is being built or upgraded: a builder's job (workers 1000, 2000)
	/// names its code.
	/// </summary>
	protected bool isBuilding()
	{
		if (mKingdomGround == null)
			return false;
		return KingdomManager.sInstance.mJobList.Exists(j => (j.workerCode == 1000 || j.workerCode == 2000) && j.jobCode == mKingdomGround.BuildingCode);
	}

	/// <summary>
	/// While the building is under work, BuildingComplete runs once the work is over.
	/// </summary>
	protected virtual void OnEnable()
	{
		if (isBuilding())
			StartCoroutine(WaitBuilding());
	}

	IEnumerator WaitBuilding()
	{
		while (isBuilding())
			yield return null;
		BuildingComplete();
	}

	protected virtual void BuildingComplete()
	{
	}

	/// <summary>
	/// The chosen building (mKingdomGround.BuildingCode) on the top bar and the need-upgrade page.
	/// </summary>
	protected void UpdateBuilding()
	{
		uiTop.SetData(mKingdomGround);
		if (currentPanel == uiNeedUpgrade.gameObject)
			uiTop.GoUpgrade();
		else
			uiTop.GoHome();
		uiNeedUpgrade.SetBuildingData(mKingdomGround.BuildingCode, mKingdomGround.BuildingLevel);
	}

	public void OnClickUpgrade()
	{
		ChangePanel(uiNeedUpgrade.gameObject, true);
	}

	/// <summary>
	/// The level table of the building on this slot (prefab gameObjects[106], added at the first
	/// press), as the academy's research page has it.
	/// </summary>
	public void OnClickInformation()
	{
		if (uiInformation == null)
		{
			uiInformation = Instantiate(KOSResources.sKOSResources.gameObjects[(int)Common.GAME_OBJECT.PANEL_DETAIL]).GetComponent<UIMgrBuildingInformation>();
			uiInformation.transform.SetParent(transform, false);
		}
		uiInformation.SetBuildingData(mKingdomGround.BuildingCode, mKingdomGround.BuildingLevel);
		ChangePanel(uiInformation.gameObject, true);
	}

	public void OnClickBuild()
	{
		if (uiNeedUpgrade.CanUpgrade())
			SendBuild(false);
		else
			UIMgrMenu.Instance.ShowPanelUpgradeError();
	}

	public void OnClickBuildNow()
	{
		if (uiNeedUpgrade.CanUpgradeNow())
			SendBuild(true);
		else
			UIMgrMenu.Instance.ShowPanelUpgradeError();
	}

	/// <summary>
	/// buildBuilding {positionCode, buildingCode, instance}; instance: at once, for gold.
	/// </summary>
	void SendBuild(bool instance)
	{
		JSONObject obj = new JSONObject();
		obj.Add("positionCode", mKingdomGround.PositionCode);
		obj.Add("buildingCode", mKingdomGround.BuildingCode);
		obj.Add("instance", instance);
		Network.sNetwork.Send("buildBuilding", obj, CallbackBuild, null, true, true, false);
	}

	/// <summary>
	/// [0] result (2 no gold, 3 requirements not met), [1] the building rows [positionCode,
	/// buildingCode, level] that changed (UIMgrLockGround reads it so too).
	/// </summary>
	protected virtual void CallbackBuild(JSONArray json)
	{
		int result = json[0].Int;
		if (result == 0)
		{
			foreach (JSONValue row in json[1].Array)
				UIMgrKingdom.Instance.RefreshBuilding(row.Array, false, false);
			UIMgrMenu.Instance.ClosePanel();
		}
		else if (result == 2)
			UIMgrMenu.Instance.ShowNoGold();
		else if (result == 3)
			UIMgrMenu.Instance.ShowPanelUpgradeError();
		else
			UIMgrMenu.Instance.AddInfoPopUp(Localization.Get("2486"));
	}

	/// <summary>
	/// Asks to pull the building down: destroyBuilding {positionCode}.
	/// </summary>
	public void OnClickDestroy(GameObject go)
	{
		JSONObject obj = new JSONObject();
		obj.Add("positionCode", mKingdomGround.PositionCode);
		Network.sNetwork.Send("destroyBuilding", obj, CallbackDestroy, null, true, true, false);
	}

	void CallbackDestroy(JSONArray json)
	{
		if (json[0].Int != 0)
			return;
		UIMgrKingdom.Instance.DestroyBuilding(mKingdomGround.PositionCode);
		UIMgrMenu.Instance.ClosePanel();
	}

	/// <summary>
	/// The reply to cancelJob: [0] result; on success the job leaves the list by the
	/// kingdom.cancel.job push.
	/// </summary>
	protected void CallbackCancelJob(JSONArray json)
	{
		if (json[0].Int != 0)
			UIMgrMenu.Instance.AddInfoPopUp(Localization.Get("2486"));
	}
}
