using UnityEngine;
using Boomlagoon.JSON;

/// <summary>
/// The mail panel (UI_ID.MAIL), opened from the menu's mail button; Back closes it, or from an
/// open mail returns to the list. It asks the server for the mail list ("getMailList", reply
/// [result, [mail row, ...]], rows as MailData tells) and opens a mail in the report panel of its
/// Common.MAIL_SUB_TYPE (row [6]), with the modules the row lists at [13].
/// </summary>
public class UIMgrMail : UIMgrRoot
{
	public GameObject panelList;
	public UIGrid gridMail;
	public GameObject goMailItem;		// a list row: UIButton, labels lblTitle and lblTime

	// The write page and its receivers. An opener sets mStartPanel (e.g. midWriteMail) and calls Onvalidate to show
	// it; mLockReceivers: the opener filled the receivers.
	public GameObject midWriteMail;
	public UIInput inputReceivers;
	[HideInInspector] public GameObject mStartPanel;
	[HideInInspector] public bool mLockReceivers;

	public ControlPanelMailNormal panelNormal;
	public ControlPanelMailBattleReport panelBattleReport;
	public ControlPanelMailScoutReport panelScoutReport;
	public ControlPanelMailSubdueReport panelSubdueReport;
	public ControlPanelMailCollectReport panelCollectReport;
	public ControlPanelMailResourceSupportReport panelResourceSupportReport;
	public ControlPanelEventReport panelEventReport;

	public ControlMailModTroopsInfo2 modTroopsInfo2;
	public ControlMailModTroopsInfo3 modTroopsInfo3;
	public ControlMailModWarSituationReport modWarSituation;

	JSONArray mMails = new JSONArray();

	void Awake()
	{
		ChangePanel(panelList);
	}

	/// <summary>
	/// Asks for the list once, when the panel opens (not when the menu shows it again on closing).
	/// </summary>
	void Start()
	{
		Network.sNetwork.Send("getMailList", new JSONObject(), CallbackMailList);
	}

	/// <summary>
	/// A reply that comes after the panel closed does nothing.
	/// </summary>
	void CallbackMailList(JSONArray json)
	{
		if (this == null || json[0].Int != 0)
			return;

		mMails = json[1].Array;
		NGUITools.DestroyChildren(gridMail.transform);
		for (int i = 0; i < mMails.Length; i++)
		{
			JSONArray row = mMails[i].Array;
			GameObject item = Instantiate(goMailItem);
			item.name = i.ToString();
			item.transform.SetParent(gridMail.transform, false);
			Common.FindChildObject(item, "lblTitle").GetComponent<UILabel>().text = Common.ConvertLocal(row[1].Str, row[8].Array);
			Common.FindChildObject(item, "lblTime").GetComponent<UILabel>().text = new MailData(row).timeStr;
			EventDelegate ed = new EventDelegate();
			ed.SetEx(this, "OnClickMail", item);
			EventDelegate.Add(item.GetComponent<UIButton>().onClick, ed);
		}
		gridMail.enabled = true;
	}

	/// <summary>
	/// A list row (named by its index in the list) was touched: opens that mail.
	/// </summary>
	public void OnClickMail(GameObject go)
	{
		ShowMail(mMails[int.Parse(go.name)].Array);
	}

	/// <summary>
	/// Shows a mail row in the panel of its sub type.
	/// </summary>
	public void ShowMail(JSONArray row)
	{
		GameObject page = null;
		switch ((Common.MAIL_SUB_TYPE)row[6].Int)
		{
		case Common.MAIL_SUB_TYPE.NORMAL:
			panelNormal.SetData(row);
			page = panelNormal.gameObject;
			break;
		case Common.MAIL_SUB_TYPE.BATTLE_REPORT:
		case Common.MAIL_SUB_TYPE.BATTLE_SUPPORT_REPORT:
		case Common.MAIL_SUB_TYPE.BATTLE_BIGLOSE_REPORT:
			panelBattleReport.SetData(row, (Common.MAIL_SUB_TYPE)row[6].Int == Common.MAIL_SUB_TYPE.BATTLE_BIGLOSE_REPORT);
			page = panelBattleReport.gameObject;
			break;
		case Common.MAIL_SUB_TYPE.SCOUT_REPORT:
			// The page is reused and its SetData only adds rows: the last report's rows go first.
			NGUITools.DestroyChildren(panelScoutReport.tblResource.transform);
			NGUITools.DestroyChildren(panelScoutReport.tblTraps.transform);
			NGUITools.DestroyChildren(panelScoutReport.tblTroops.transform);
			panelScoutReport.SetData(row);
			page = panelScoutReport.gameObject;
			break;
		case Common.MAIL_SUB_TYPE.SUBDUE_REPORT:
			panelSubdueReport.SetData(row);
			page = panelSubdueReport.gameObject;
			break;
		case Common.MAIL_SUB_TYPE.COLLET_REPORT:
			panelCollectReport.SetData(row);
			page = panelCollectReport.gameObject;
			break;
		case Common.MAIL_SUB_TYPE.RESOURCE_SUPPORT_REPORT:
			panelResourceSupportReport.SetData(row);
			page = panelResourceSupportReport.gameObject;
			break;
		case Common.MAIL_SUB_TYPE.EVENT_REPORT:
			NGUITools.DestroyChildren(Common.FindChildObject(panelEventReport.goPanelEventPointReward, "Table").transform);
			panelEventReport.SetData(row);
			page = panelEventReport.gameObject;
			break;
		default:
			return;
		}

		ControlMailMod[] mods = { modTroopsInfo2, modTroopsInfo3, modWarSituation };
		Common.MAIL_MOD[] modTypes = { Common.MAIL_MOD.TROOPS_INFO2, Common.MAIL_MOD.TROOPS_INFO3, Common.MAIL_MOD.BATTLE_SITUATION_REPORT };
		HideMods();
		if (row.Length > 13 && row[13].Array != null)
		{
			foreach (JSONValue mod in row[13].Array)
			{
				int idx = System.Array.IndexOf(modTypes, (Common.MAIL_MOD)mod.Array[0].Int);
				if (idx < 0)
					continue;
				mods[idx].gameObject.SetActive(true);
				mods[idx].SetData(mod.Array, row);
			}
		}

		ChangePanel(page);
	}

	/// <summary>
	/// Shows the page the opener asked for (mStartPanel).
	/// </summary>
	public void Onvalidate()
	{
		if (mStartPanel != null)
			ChangePanel(mStartPanel, true);
	}

	/// <summary>
	/// Leaving a mail also hides its modules.
	/// </summary>
	public override void OnChangePanel()
	{
		if (currentPanel == panelList)
			HideMods();
	}

	void HideMods()
	{
		modTroopsInfo2.gameObject.SetActive(false);
		modTroopsInfo3.gameObject.SetActive(false);
		modWarSituation.gameObject.SetActive(false);
	}
}
