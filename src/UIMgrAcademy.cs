/*
 * Runs the academy's research screens: a list of research groups with completion bars, a skill
 * tree for one group, and a detail panel for one skill. Awake builds the two child panels, wires
 * the top buttons, listens for the server's research.update push and asks the server for the
 * player's research levels. That reply fills GameData.sGameData.research, which the group bars
 * read. Choosing a group rebuilds the tree from the researchRoot table. Choosing an icon calls
 * OpenResearch, which records mCurrentResearchCode for the learn and info handlers. After a learn
 * or free-finish request, a coroutine shows a busy indicator until RefreshSkills clears
 * mIsResearching or 20 seconds pass.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SocketIO;
using UnityEngine;

/// <summary>
/// 연구소
/// </summary>
public class UIMgrAcademy : UIMgrBuildingRoot
{
	/// <summary>
	/// Set in Awake to the most recently woken instance, so other code can reach the academy screen
	/// statically.
	/// </summary>
	public static UIMgrAcademy sInstance;

	/// <summary>
	/// Main panel that holds the group list; OnChangePanel refreshes the top area and the group
	/// bars whenever it becomes current.
	/// </summary>
	public GameObject panel1;

	/// <summary>
	/// Skill-tree panel for the selected group. RefreshSkills fills its scroll view with icons and
	/// connectors.
	/// </summary>
	public GameObject panel4_1;

	/// <summary>
	/// Detail panel for one skill, instantiated in Awake. OpenResearch switches to it.
	/// </summary>
	protected UIMgrNeedUpgrade uiResearchNeedUpgrade;

	protected UIMgrBuildingInformation uiResearchInformation;

	/// <summary>
	/// The *_1 panels show the idle state and the *_2 panels show a running job. Update toggles
	/// each pair every frame.
	/// </summary>
	public GameObject panelMid1_1;

	public GameObject panelMid1_2;

	public GameObject panelMid4_1;

	public GameObject panelMid4_2;

	public UISprite sprIcon1;

	public UISprite sprIcon4;

	public UIProgressBar bar1;

	public UIProgressBar bar4;

	public UILabelSlider lblSlider1;

	public UILabelSlider lblSlider4;

	public GameObject researchInfoGrid;

	public GameObject btnInstantResearch;

	public GameObject btnResearch;

	public UILabel lblInstantResearchCost;

	public UILabel lblProgressResearchName_1;

	public UILabel lblProgressResearchName_2;

	public GameObject prefabResearchGroup;

	public UIGrid gridResearchGroup;

	/// <summary>
	/// Connector prefabs indexed by the shape of the link between two rows: index 0 is the per-icon
	/// straight line, and indexes 1 to 10 cover row-count pairs from 1-2 up to 4-4. goBar holds the
	/// highlighted copy at the same index.
	/// </summary>
	public GameObject[] goLine;

	public GameObject[] goBar;

	/// <summary>
	/// Group shown in the skill tree. OnClickResearchGroup parses it from the clicked row's name,
	/// and RefreshSkills filters on it.
	/// </summary>
	private UIMgrAcademy.ResearchGroup mResearchGroup;

	public UILabel lblTimeToResearch1;

	public UILabel lblTimeToResearch2;

	/// <summary>
	/// Skill last opened by OpenResearch. The info, learn and instant-learn handlers all act on it.
	/// </summary>
	private int mCurrentResearchCode;

	/// <summary>
	/// Code of the research the academy job is working on, refreshed by Update while a job exists.
	/// OpenResearch uses it to block instant research of that same skill.
	/// </summary>
	private int mNowSkillCode;

	public UILabel lblResearchInfoTitle;

	/// <summary>
	/// True while a learn or free-finish request waits for the server. LearnResearchingCoroutine
	/// loops on it, and RefreshSkills clears it.
	/// </summary>
	private bool mIsResearching;

	[HideInInspector]
	public GameObject tutorialObj;

	[HideInInspector]
	public GameObject tutorialObjAcademy2;

	/// <summary>
	/// The singleton and the child panels must exist before anything else here runs. The network
	/// request is sent last, so its reply finds the panels and buttons in place.
	/// </summary>
	private void Awake()
	{
		UIMgrAcademy.sInstance = this;
		base.InitRoot(false);
		GameObject goNeedUpgrade = UnityEngine.Object.Instantiate<GameObject>(KOSResources.sKOSResources.gameObjects[(int)Common.GAME_OBJECT.PANEL_NEED]);
		this.uiResearchNeedUpgrade = goNeedUpgrade.GetComponent<UIMgrNeedUpgrade>();
		goNeedUpgrade.transform.SetParent(base.gameObject.transform, false);
		goNeedUpgrade.SetActive(false);
		// Anchoring both sides to this panel with zero offset stretches the need-upgrade panel to
		// this screen's width.
		goNeedUpgrade.GetComponent<UIWidget>().leftAnchor.target = base.gameObject.transform;
		goNeedUpgrade.GetComponent<UIWidget>().leftAnchor.absolute = 0;
		goNeedUpgrade.GetComponent<UIWidget>().rightAnchor.target = base.gameObject.transform;
		goNeedUpgrade.GetComponent<UIWidget>().rightAnchor.absolute = 0;
		GameObject goInformation = UnityEngine.Object.Instantiate<GameObject>(KOSResources.sKOSResources.gameObjects[(int)Common.GAME_OBJECT.PANEL_DETAIL]);
		this.uiResearchInformation = goInformation.GetComponent<UIMgrBuildingInformation>();
		goInformation.transform.SetParent(base.gameObject.transform, false);
		goInformation.SetActive(false);
		// The three action buttons sit under uiTop.panelResearch. SetEx hands each handler the
		// button's own GameObject.
		UIButton btnInformation = Common.FindChildObject(this.uiTop.panelResearch, "btnInformation").GetComponent<UIButton>();
		EventDelegate edInformation = new EventDelegate();
		edInformation.SetEx(this, "OnClickResearchInformation", btnInformation.gameObject);
		EventDelegate.Add(btnInformation.onClick, edInformation);
		UIButton btnUpgrade = Common.FindChildObject(this.uiTop.panelResearch, "btnUpgrade").GetComponent<UIButton>();
		EventDelegate edUpgrade = new EventDelegate();
		edUpgrade.SetEx(this, "OnClickDoResearch", btnUpgrade.gameObject);
		EventDelegate.Add(btnUpgrade.onClick, edUpgrade);
		UIButton btnUpgradeNow = Common.FindChildObject(this.uiTop.panelResearch, "btnUpgradeNow").GetComponent<UIButton>();
		EventDelegate edUpgradeNow = new EventDelegate();
		edUpgradeNow.SetEx(this, "OnClickDoResearchNow", btnUpgradeNow.gameObject);
		EventDelegate.Add(btnUpgradeNow.onClick, edUpgradeNow);
		// Server pushes arrive here whenever a research level changes, for as long as this panel
		// lives. OnDestroy removes the handler.
		Network.sNetwork.mSocket.On("research.update", new Action<SocketIOEvent>(this.CallbackResearchUpdate));
		this.ChangePanel(this.panel1, true);
		Boomlagoon.JSON.JSONObject json = new Boomlagoon.JSON.JSONObject();
		// The request body is empty. CallbackGetResearchInfo stores the reply and may open a skill
		// passed in through mCurrentParam.
		Network.sNetwork.Send("getResearchInfo", json, new Network.ActionCallback(this.CallbackGetResearchInfo), null, true, true, false);
	}

	private void OnDestroy()
	{
		Debug.Log("OnDestroy 研究所Panel");
		base.DestroyRoot();
		// Removing the push handler keeps research.update from reaching this component after it
		// has been destroyed.
		Network.sNetwork.mSocket.Off("research.update", new Action<SocketIOEvent>(this.CallbackResearchUpdate));
	}

	/// <summary>
	/// The payload's code and level are read but not used. Both views are rebuilt from GameData
	/// instead. RefreshSkills also clears mIsResearching, which ends a running indicator.
	/// </summary>
	public void CallbackResearchUpdate(SocketIOEvent e)
	{
		JSONObject2 field = e.data.GetField("data");
		int researchCode = field[0].Int;
		int level = field[1].Int;
		this.RefreshResearchProgressRate();
		this.RefreshSkills();
	}

	/// <summary>
	/// Polls every frame. Only the first job in KingdomManager's list whose worker is the academy
	/// counts. That job's jobCode is the research code and its value is the level being researched.
	/// </summary>
	private void Update()
	{
		if (this.mKingdomGround == null)
		{
			return;
		}
		CommonData.JobInfo jobInfo = null;
		for (int i = 0; i < KingdomManager.sInstance.mJobList.Count; i++)
		{
			CommonData.JobInfo job = KingdomManager.sInstance.mJobList[i];
			if (job.workerCode == (int)Common.BUILDING_CODE.ACADEMY)
			{
				jobInfo = job;
				break;
			}
		}
		if (jobInfo != null)
		{
			int jobCode = jobInfo.jobCode;
			int level = (int)jobInfo.value;
			Boomlagoon.JSON.JSONObject research = ScriptManager.sInstance.GetResearch(jobCode, level);
			this.mNowSkillCode = jobCode;
			this.sprIcon1.atlas = KOSResources.sKOSResources.GetAtlas(research["Atlas"].Str);
			this.sprIcon1.spriteName = research["Asset"].Str;
			this.sprIcon1.gameObject.SetActive(true);
			this.sprIcon4.atlas = KOSResources.sKOSResources.GetAtlas(research["Atlas"].Str);
			this.sprIcon4.spriteName = research["Asset"].Str;
			this.sprIcon4.gameObject.SetActive(true);
			this.lblSlider1.valuePerOne = 1;
			this.lblSlider4.valuePerOne = 1;
			this.lblSlider1.maxValue = (int)jobInfo.totalTime;
			this.lblSlider4.maxValue = (int)jobInfo.totalTime;
			// Progress is the elapsed share of the job. For example, totalTime 100 with 25 seconds
			// left gives 1 - 25/100 = 0.75.
			this.bar1.value = 1f - (float)(jobInfo.finishTimeStamp - GameData.sGameData.GetDBTimestamp()) / (float)jobInfo.totalTime;
			this.bar4.value = 1f - (float)(jobInfo.finishTimeStamp - GameData.sGameData.GetDBTimestamp()) / (float)jobInfo.totalTime;
			this.lblProgressResearchName_1.text = Localization.Get(research["Name_Code"].Str) + " Lv." + level;
			this.lblProgressResearchName_2.text = Localization.Get(research["Name_Code"].Str) + " Lv." + level;
			this.panelMid1_1.SetActive(false);
			this.panelMid4_1.SetActive(false);
			this.panelMid1_2.SetActive(true);
			this.panelMid4_2.SetActive(true);
			GameObject goProgress = null;
			// Only the progress panel of the current screen gets its buttons updated. On any other
			// panel the buttons are left as they were.
			if (this.currentPanel == this.panel1)
			{
				goProgress = this.panelMid1_2;
			}
			else if (this.currentPanel == this.panel4_1)
			{
				goProgress = this.panelMid4_2;
			}
			if (goProgress != null)
			{
				int freeTime = GameData.sGameData.GetFreeTime();
				UIButton btnAccel = Common.FindChildObject(goProgress, "btnAccel").GetComponent<UIButton>();
				UIButton btnFree = Common.FindChildObject(goProgress, "btnFree").GetComponent<UIButton>();
				UIButton btnSupport = Common.FindChildObject(goProgress, "btnSupport").GetComponent<UIButton>();
				// Accelerate is the default. When the time left is within GameData's free-finish
				// window, the free button replaces it. For example, with a window of 300 and 120
				// seconds left, btnFree shows. The support button is always hidden here.
				btnAccel.gameObject.SetActive(true);
				btnFree.gameObject.SetActive(false);
				btnSupport.gameObject.SetActive(false);
				if (jobInfo.finishTimeStamp - GameData.sGameData.GetDBTimestamp() <= freeTime)
				{
					btnFree.gameObject.SetActive(true);
					btnAccel.gameObject.SetActive(false);
					btnSupport.gameObject.SetActive(false);
				}
			}
		}
		else
		{
			// With no academy job, the idle panels show again on both screens.
			this.panelMid1_1.SetActive(true);
			this.panelMid4_1.SetActive(true);
			this.panelMid1_2.SetActive(false);
			this.panelMid4_2.SetActive(false);
		}
	}

	public override void OnChangePanel()
	{
		base.OnChangePanel();
		// Returning to the main panel reloads the top area and rebuilds the group bars, so levels
		// gained meanwhile show up.
		if (this.currentPanel == this.panel1)
		{
			this.uiTop.SetData(this.mKingdomGround);
			this.RefreshResearchProgressRate();
		}
		else if (this.currentPanel == this.uiResearchNeedUpgrade.gameObject)
		{
			this.uiTop.GoResearch();
		}
	}

	/// <summary>
	/// Relies on OpenResearch having set mCurrentResearchCode. The level is read again so the
	/// detail panel shows the player's current level.
	/// </summary>
	private void OnClickResearchInformation(GameObject go)
	{
		int skillCode = this.mCurrentResearchCode;
		int researchLevel = GameData.sGameData.GetResearchLevel(skillCode);
		this.uiResearchInformation.SetResearchData(skillCode, researchLevel);
		this.ChangePanel(this.uiResearchInformation.gameObject, true);
	}

	public void OnClickResearchGroup(GameObject go)
	{
		// The row name is the group's number as set in RefreshResearchProgressRate, for example
		// "3". Enum.Parse accepts numeric strings, so "3" gives EXPEDITION.
		this.mResearchGroup = (UIMgrAcademy.ResearchGroup)Enum.Parse(typeof(UIMgrAcademy.ResearchGroup), go.name, true);
		// The tree is rebuilt before the panel opens, so the first frame already shows the chosen
		// group.
		this.RefreshSkills();
		this.ChangePanel(this.panel4_1, true);
		GameObject goDetail = Common.FindChildObject(this.panel4_1, "panelDetail");
		UIScrollView scrollView = Common.FindChildObject(goDetail, "scrContents").GetComponent<UIScrollView>();
		scrollView.OnEnableResetPosition = false;
		if (scrollView)
		{
			scrollView.ResetPosition();
		}
	}

	/// <summary>
	/// Rebuilds the tree for mResearchGroup in two passes per row. The first pass counts the row's
	/// skills. The second places icons and any straight lines. A row-to-row connector chosen from
	/// the previous and current row counts follows. Rows are tried from 1 upward until one has no
	/// skill.
	/// </summary>
	public void RefreshSkills()
	{
		GameObject goDetail = Common.FindChildObject(this.panel4_1, "panelDetail");
		UIScrollView scrollView = Common.FindChildObject(goDetail, "scrContents").GetComponent<UIScrollView>();
		GameObject goEnd = null;
		// Everything except the fixed Outline, front and end children is removed. Unity defers
		// Destroy to the end of the frame, so the child count stays stable during this loop.
		for (int i = 0; i < scrollView.transform.childCount; i++)
		{
			Transform child = scrollView.transform.GetChild(i);
			if (child.gameObject.name != "Outline" && child.gameObject.name != "front" && child.gameObject.name != "end")
			{
				UnityEngine.Object.Destroy(child.gameObject);
			}
			else if (child.gameObject.name == "end")
			{
				goEnd = child.gameObject;
			}
		}
		Boomlagoon.JSON.JSONObject researchRoot = ScriptManager.sInstance.mData["researchRoot"].Obj;
		int prevRowCount = 0;
		int rowCount = 0;
		int lowestY = 450;
		// Rows are laid out top-down: row 1 sits at y 380 and each later row 410 lower, so row 2
		// is at -30 and row 3 at -440. lowestY keeps the lowest row's y, and prevRowCount keeps the
		// previous row's skill count.
		int rowY = 380;
		// Only level-1 entries are drawn, one icon per skill. The group comes from the code's
		// thousands digits. For example, 30103005 / 1000 = 30103, and 30103 % 100 = 3, which is
		// EXPEDITION.
		for (int j = 1; j < 100; j++)
		{
			rowCount = 0;
			bool canLearn = false;
			bool rowHasSkill = false;
			foreach (KeyValuePair<string, Boomlagoon.JSON.JSONValue> current in researchRoot)
			{
				int researchCode = int.Parse(current.Key);
				Boomlagoon.JSON.JSONObject research = current.Value.Obj;
				if (research["Level"].Int != 1)
				{
					continue;
				}
				UIMgrAcademy.ResearchGroup researchGroup = (UIMgrAcademy.ResearchGroup)Enum.ToObject(typeof(UIMgrAcademy.ResearchGroup), researchCode / 1000 % 100);
				if (researchGroup != this.mResearchGroup)
				{
					continue;
				}
				int row = research["LocR"].Int;
				int column = research["LocC"].Int;
				if (row == j)
				{
					rowCount++;
					research = ScriptManager.sInstance.GetResearch(researchCode, 1);
					// canLearn holds the CanResearchLearn result for the last skill of this row that
					// the loop reaches. It decides whether the highlighted bar is drawn over the
					// connecting line.
					canLearn = GameData.sGameData.CanResearchLearn(research["Code"].Int);
				}
			}
			// Set when any icon in this row draws its own straight line. In that case the shared
			// connector for the row is skipped.
			bool lineDrawn = false;
			foreach (KeyValuePair<string, Boomlagoon.JSON.JSONValue> current in researchRoot)
			{
				int researchCode = int.Parse(current.Key);
				Boomlagoon.JSON.JSONObject research = current.Value.Obj;
				if (research["Level"].Int != 1)
				{
					continue;
				}
				UIMgrAcademy.ResearchGroup researchGroup = (UIMgrAcademy.ResearchGroup)Enum.ToObject(typeof(UIMgrAcademy.ResearchGroup), researchCode / 1000 % 100);
				if (researchGroup != this.mResearchGroup)
				{
					continue;
				}
				int row = research["LocR"].Int;
				int column = research["LocC"].Int;
				// Columns are 40 units apart, so LocC 3 puts the icon at x 120 in the row's y.
				int iconX = column * 40;
				if (row == j)
				{
					// lowestY only ever falls, so after the loop it holds the y of the last row
					// that had a skill.
					if (rowY < lowestY)
					{
						lowestY = rowY;
					}
					rowHasSkill = true;
					GameObject goIcon = UnityEngine.Object.Instantiate<GameObject>(KOSResources.sKOSResources.gameObjects[(int)Common.GAME_OBJECT.PANEL_RESEARCH_ICON], new Vector3(iconX, rowY, 1f), default(Quaternion));
					goIcon.transform.SetParent(scrollView.transform, false);
					EventDelegate eventDelegate = new EventDelegate();
					eventDelegate.SetEx(this, "OnClickSkillIcon", goIcon);
					EventDelegate.Add(goIcon.GetComponent<UIButton>().onClick, eventDelegate);
					ControlResearchIcon researchIcon = goIcon.GetComponent<ControlResearchIcon>();
					researchIcon.SetSkillCode(research["Code"].Int, -1);
					// While the tutorial runs, this one icon is kept as its target. Automatic
					// scroll resets are turned off so the tutorial's view of the tree is not
					// moved.
					if (UIMgrTutorial.sInstance && UIMgrTutorial.sInstance.isON && research["Code"].Int == 30102016 && null == this.tutorialObjAcademy2)
					{
						this.tutorialObjAcademy2 = goIcon;
						scrollView.OnEnableResetPosition = false;
						scrollView.afterOnEnableResetPosition = false;
					}
					research = ScriptManager.sInstance.GetResearch(researchCode, 1);
					// Overwritten for every icon placed, so after this pass canLearn holds the
					// result for the last icon of the row in table order. That value then decides
					// the connector bar.
					canLearn = GameData.sGameData.CanResearchLearn(research["Code"].Int);
					if (j > 1)
					{
						int prereqsInRowAbove = 0;
						// Up to six prerequisites are read from Pre_1 to Pre_6, and a code of 0
						// means the slot is empty. Only prerequisites in the same group and in the
						// row directly above are counted.
						for (int k = 0; k < 6; k++)
						{
							int code = research["Pre_" + (k + 1)].Int;
							int preLevel = research["Pre_" + (k + 1) + "_level"].Int;
							if (code != 0)
							{
								Boomlagoon.JSON.JSONObject preResearch = ScriptManager.sInstance.GetResearch(code, preLevel);
								int preRow = preResearch["LocR"].Int;
								UIMgrAcademy.ResearchGroup preGroup = (UIMgrAcademy.ResearchGroup)Enum.ToObject(typeof(UIMgrAcademy.ResearchGroup), Mathf.FloorToInt(preResearch["Code"].Int / 1000) % 10);
								if (researchGroup == preGroup && preRow == row - 1)
								{
									prereqsInRowAbove++;
								}
							}
						}
						// The per-icon straight line is used only when the skill has exactly one
						// prerequisite in the row above and both rows hold the same number of
						// skills. Once drawn, lineDrawn skips the shared connector below.
						if (prereqsInRowAbove == 1 && prevRowCount == rowCount)
						{
							lineDrawn = true;
							GameObject goStraightLine = UnityEngine.Object.Instantiate<GameObject>(this.goLine[0]);
							goStraightLine.transform.SetParent(goIcon.transform, false);
							if (canLearn)
							{
								GameObject goStraightBar = UnityEngine.Object.Instantiate<GameObject>(this.goBar[0]);
								goStraightBar.transform.SetParent(goIcon.transform, false);
							}
						}
					}
				}
			}
			// The connector depends only on how many skills the row above and this row hold. A
			// pair with more skills below uses the prefab with a fixed rotation, and the reverse
			// pair uses the same prefab unrotated. Pairs with no branch here, such as 1-1, row 1
			// (previous count 0), or any count above 4, get no connector.
			if (!lineDrawn)
			{
				GameObject goConnectorLine = null;
				GameObject goConnectorBar = null;
				if (prevRowCount == 1 && rowCount == 2)
				{
					goConnectorLine = UnityEngine.Object.Instantiate<GameObject>(this.goLine[1]);
					goConnectorLine.transform.localRotation = new Quaternion(0f, 0f, 180f, 0f);
					if (canLearn)
					{
						goConnectorBar = UnityEngine.Object.Instantiate<GameObject>(this.goBar[1]);
						goConnectorBar.transform.localRotation = new Quaternion(0f, 0f, 180f, 0f);
					}
				}
				else if (prevRowCount == 2 && rowCount == 1)
				{
					goConnectorLine = UnityEngine.Object.Instantiate<GameObject>(this.goLine[1]);
					if (canLearn)
					{
						goConnectorBar = UnityEngine.Object.Instantiate<GameObject>(this.goBar[1]);
					}
				}
				else if (prevRowCount == 1 && rowCount == 3)
				{
					goConnectorLine = UnityEngine.Object.Instantiate<GameObject>(this.goLine[3]);
					goConnectorLine.transform.localRotation = new Quaternion(0f, 0f, 180f, 0f);
					if (canLearn)
					{
						goConnectorBar = UnityEngine.Object.Instantiate<GameObject>(this.goBar[3]);
						goConnectorBar.transform.localRotation = new Quaternion(0f, 0f, 180f, 0f);
					}
				}
				else if (prevRowCount == 3 && rowCount == 1)
				{
					goConnectorLine = UnityEngine.Object.Instantiate<GameObject>(this.goLine[3]);
					if (canLearn)
					{
						goConnectorBar = UnityEngine.Object.Instantiate<GameObject>(this.goBar[3]);
					}
				}
				else if (prevRowCount == 1 && rowCount == 4)
				{
					goConnectorLine = UnityEngine.Object.Instantiate<GameObject>(this.goLine[4]);
					goConnectorLine.transform.localRotation = new Quaternion(0f, 0f, 180f, 0f);
					if (canLearn)
					{
						goConnectorBar = UnityEngine.Object.Instantiate<GameObject>(this.goBar[4]);
						goConnectorBar.transform.localRotation = new Quaternion(0f, 0f, 180f, 0f);
					}
				}
				else if (prevRowCount == 4 && rowCount == 1)
				{
					goConnectorLine = UnityEngine.Object.Instantiate<GameObject>(this.goLine[4]);
					if (canLearn)
					{
						goConnectorBar = UnityEngine.Object.Instantiate<GameObject>(this.goBar[4]);
					}
				}
				else if (prevRowCount == 2 && rowCount == 2)
				{
					goConnectorLine = UnityEngine.Object.Instantiate<GameObject>(this.goLine[5]);
					if (canLearn)
					{
						goConnectorBar = UnityEngine.Object.Instantiate<GameObject>(this.goBar[5]);
					}
				}
				else if (prevRowCount == 2 && rowCount == 3)
				{
					goConnectorLine = UnityEngine.Object.Instantiate<GameObject>(this.goLine[6]);
					goConnectorLine.transform.localRotation = new Quaternion(0f, 0f, 180f, 0f);
					if (canLearn)
					{
						goConnectorBar = UnityEngine.Object.Instantiate<GameObject>(this.goBar[6]);
						goConnectorBar.transform.localRotation = new Quaternion(0f, 0f, 180f, 0f);
					}
				}
				else if (prevRowCount == 3 && rowCount == 2)
				{
					goConnectorLine = UnityEngine.Object.Instantiate<GameObject>(this.goLine[6]);
					if (canLearn)
					{
						goConnectorBar = UnityEngine.Object.Instantiate<GameObject>(this.goBar[6]);
					}
				}
				else if (prevRowCount == 2 && rowCount == 4)
				{
					goConnectorLine = UnityEngine.Object.Instantiate<GameObject>(this.goLine[7]);
					goConnectorLine.transform.localRotation = new Quaternion(0f, 0f, 180f, 0f);
					if (canLearn)
					{
						goConnectorBar = UnityEngine.Object.Instantiate<GameObject>(this.goBar[7]);
						goConnectorBar.transform.localRotation = new Quaternion(0f, 0f, 180f, 0f);
					}
				}
				else if (prevRowCount == 4 && rowCount == 2)
				{
					goConnectorLine = UnityEngine.Object.Instantiate<GameObject>(this.goLine[7]);
					if (canLearn)
					{
						goConnectorBar = UnityEngine.Object.Instantiate<GameObject>(this.goBar[7]);
					}
				}
				else if (prevRowCount == 3 && rowCount == 3)
				{
					goConnectorLine = UnityEngine.Object.Instantiate<GameObject>(this.goLine[8]);
					if (canLearn)
					{
						goConnectorBar = UnityEngine.Object.Instantiate<GameObject>(this.goBar[8]);
					}
				}
				else if (prevRowCount == 3 && rowCount == 4)
				{
					goConnectorLine = UnityEngine.Object.Instantiate<GameObject>(this.goLine[9]);
					goConnectorLine.transform.localRotation = new Quaternion(0f, 0f, 180f, 0f);
					if (canLearn)
					{
						goConnectorBar = UnityEngine.Object.Instantiate<GameObject>(this.goBar[9]);
						goConnectorBar.transform.localRotation = new Quaternion(0f, 0f, 180f, 0f);
					}
				}
				else if (prevRowCount == 4 && rowCount == 3)
				{
					goConnectorLine = UnityEngine.Object.Instantiate<GameObject>(this.goLine[9]);
					if (canLearn)
					{
						goConnectorBar = UnityEngine.Object.Instantiate<GameObject>(this.goBar[9]);
					}
				}
				else if (prevRowCount == 4 && rowCount == 4)
				{
					goConnectorLine = UnityEngine.Object.Instantiate<GameObject>(this.goLine[10]);
					if (canLearn)
					{
						goConnectorBar = UnityEngine.Object.Instantiate<GameObject>(this.goBar[10]);
					}
				}
				// The connector sits 165 units above this row, between it and the row above. For
				// row 2 at y -30 that is y 135. The local position is set before parenting, and
				// SetParent with false keeps it.
				if (goConnectorLine != null)
				{
					goConnectorLine.transform.localPosition = new Vector3(0f, rowY + 165, 0f);
					goConnectorLine.transform.SetParent(scrollView.transform, false);
				}
				if (goConnectorBar != null)
				{
					goConnectorBar.transform.localPosition = new Vector3(0f, rowY + 165, 0f);
					goConnectorBar.transform.SetParent(scrollView.transform, false);
				}
			}
			// The first row with no skill ends the tree. Its connector step has already run but
			// draws nothing, because no branch matches a current count of 0.
			if (!rowHasSkill)
			{
				break;
			}
			// prevRowCount and rowY are advanced only for rows that had skills, ready for the next
			// row's connector choice.
			prevRowCount = rowCount;
			rowY -= 410;
		}
		// The end marker goes 250 below the lowest row. With three rows, lowestY is -440 and the
		// marker sits at -690. With no rows it stays at 450 - 250 = 200.
		goEnd.transform.localPosition = new Vector3(0f, lowestY - 250);
		// Clearing the flag here ends LearnResearchingCoroutine. A research.update push calls
		// RefreshSkills, so the indicator closes when the server reports the change.
		this.mIsResearching = false;
	}

	public void OnClickSkillIcon(GameObject go)
	{
		ControlResearchIcon researchIcon = go.GetComponent<ControlResearchIcon>();
		// The icon's mData holds the level-1 entry given to SetSkillCode, so its Code is the skill
		// to open.
		this.OpenResearch(researchIcon.mData["Code"].Int);
	}

	/// <summary>
	/// Records the skill for the action handlers, fills the top area and the need-upgrade panel,
	/// and switches to that panel. Without a kingdom ground the button states are left unchanged.
	/// </summary>
	public void OpenResearch(int skillCode)
	{
		int researchLevel = GameData.sGameData.GetResearchLevel(skillCode);
		this.mCurrentResearchCode = skillCode;
		Boomlagoon.JSON.JSONObject research = ScriptManager.sInstance.GetResearch(skillCode, researchLevel);
		Boomlagoon.JSON.JSONObject nextResearch = null;
		// At maximum level there is no next entry, so the current one is reused.
		if (researchLevel >= research["MaxLevel"].Int)
		{
			nextResearch = research;
		}
		else
		{
			nextResearch = ScriptManager.sInstance.GetResearch(skillCode, researchLevel + 1);
		}
		this.uiTop.SetResearchData(skillCode, researchLevel);
		this.uiResearchNeedUpgrade.SetResearchData(skillCode, researchLevel);
		this.ChangePanel(this.uiResearchNeedUpgrade.gameObject, true);
		if (this.mKingdomGround == null)
		{
			return;
		}
		CommonData.JobInfo jobInfo = null;
		for (int i = 0; i < KingdomManager.sInstance.mJobList.Count; i++)
		{
			CommonData.JobInfo job = KingdomManager.sInstance.mJobList[i];
			if (job.workerCode == (int)Common.BUILDING_CODE.ACADEMY)
			{
				jobInfo = job;
				break;
			}
		}
		// While any academy job runs, normal research is blocked. Instant research stays possible
		// for any skill other than the one in progress.
		if (jobInfo != null)
		{
			this.uiTop.btnResearch.gameObject.GetComponent<UIButton>().isEnabled = false;
			this.uiTop.btnResearchNow.gameObject.GetComponent<UIButton>().isEnabled = this.mCurrentResearchCode != this.mNowSkillCode;
		}
		else
		{
			this.uiTop.btnResearchGrayOut.gameObject.SetActive(false);
			this.uiTop.btnResearch.gameObject.GetComponent<UIButton>().isEnabled = true;
			if (!this.uiTop.btnResearchNow.gameObject.GetComponent<UIButton>().isEnabled)
			{
				this.uiTop.btnResearchNow.gameObject.GetComponent<UIButton>().isEnabled = true;
			}
		}
	}

	public void OnClickCloseSkillInfo()
	{
		this.OnBack();
	}

	/// <summary>
	/// The maximum level is read from the level-1 entry. At that level the player only sees a
	/// popup. Otherwise the need-upgrade panel's checks decide between sending the request and
	/// showing the upgrade error.
	/// </summary>
	public void OnClickDoResearch()
	{
		Debug.Log("UIMgrAcademy OnClickDoresearch()");
		int researchCode = this.mCurrentResearchCode;
		Boomlagoon.JSON.JSONObject research = ScriptManager.sInstance.GetResearch(researchCode, 1);
		if (GameData.sGameData.GetResearchLevel(researchCode) >= research["MaxLevel"].Int)
		{
			UIMgrMenu.Instance.AddInfoPopUp(Localization.Get("2113"), string.Empty, null);
		}
		else if (this.uiResearchNeedUpgrade.CanUpgrade())
		{
			SoundManager.sInstance.Play(SoundManager.SFX.RESEARCH_START, 0f);
			Boomlagoon.JSON.JSONObject sendParam = new Boomlagoon.JSON.JSONObject();
			sendParam.Add("researchCode", (double)researchCode);
			// instance false requests timed research. This path does not set mIsResearching, so
			// the indicator started after success ends on the coroutine's first step.
			sendParam.Add("instance", false);
			Debug.Log("Network.sNetwork.Send(CallbackLearnResearch)");
			Network.sNetwork.Send("learnResearch", sendParam, new Network.ActionCallback(this.CallbackLearnResearch), null, true, true, false);
		}
		else
		{
			UIMgrMenu.Instance.ShowPanelUpgradeError();
		}
	}

	/// <summary>
	/// Same maximum-level and requirement checks as normal research. It then compares gold with the
	/// instant cost, and the request is sent only after the player confirms the formatted price.
	/// </summary>
	public void OnClickDoResearchNow()
	{
		int researchCode = this.mCurrentResearchCode;
		Boomlagoon.JSON.JSONObject research = ScriptManager.sInstance.GetResearch(researchCode, 1);
		if (GameData.sGameData.GetResearchLevel(researchCode) >= research["MaxLevel"].Int)
		{
			UIMgrMenu.Instance.AddInfoPopUp(Localization.Get("2113"), string.Empty, null);
		}
		else
		{
			int researchLevel = GameData.sGameData.GetResearchLevel(researchCode);
			if (this.uiResearchNeedUpgrade.CanUpgradeNow())
			{
				int researchInstantGold = Common.GetResearchInstantGold(researchCode, researchLevel);
				if (GameData.sGameData.GetMyGold() < researchInstantGold)
				{
					UIMgrMenu.Instance.ShowNoGold();
				}
				else
				{
					UIMgrMenu.Instance.AddConfirmPopUp(Localization.Get("285"), Common.ConvertLocal("4481", new string[]
					{
						Common.ConvertCommaNumber(researchInstantGold)
					}), new UIPopUpConfirm.OKCallback(this.CallbackConfirmInstantResearch), null);
				}
			}
			else
			{
				UIMgrMenu.Instance.ShowPanelUpgradeError();
			}
		}
	}

	/// <summary>
	/// Runs when the player accepts the price. The flag is set right after sending, so the
	/// indicator started on success stays up until a research.update refresh or the timeout.
	/// </summary>
	public void CallbackConfirmInstantResearch(Boomlagoon.JSON.JSONArray data)
	{
		SoundManager.sInstance.Play(SoundManager.SFX.RESEARCH_START, 0f);
		Boomlagoon.JSON.JSONObject sendParam = new Boomlagoon.JSON.JSONObject();
		sendParam.Add("researchCode", (double)this.mCurrentResearchCode);
		sendParam.Add("instance", true);
		Network.sNetwork.Send("learnResearch", sendParam, new Network.ActionCallback(this.CallbackLearnResearch), null, true, true, false);
		this.mIsResearching = true;
	}

	/// <summary>
	/// A result of 0 means success, and any nonzero result ends in the final branch's popup. In the
	/// tutorial the menu panel is closed instead of stepping back, and no indicator is started.
	/// </summary>
	public void CallbackLearnResearch(Boomlagoon.JSON.JSONArray json)
	{
		Debug.Log(string.Concat(new object[]
		{
			"UIMgrAcademy CallbackLearnResearch =",
			json
		}));
		int result = (int)json[0].Number;
		if (result == 0)
		{
			SoundManager.sInstance.Play(SoundManager.SFX.SUCCESS, 0f);
			Boomlagoon.JSON.JSONArray array = json[1].Array;
			if (UIMgrTutorial.sInstance && UIMgrTutorial.sInstance.isON)
			{
				UIMgrMenu.Instance.ClosePanel();
			}
			else
			{
				UIMgrMenu.Instance.OnClickBack();
				base.StartCoroutine(this.LearnResearchingCoroutine());
			}
		}
		else if (result == 0)
		{
			SoundManager.sInstance.Play(SoundManager.SFX.FAIL, 0f);
			UIMgrMenu.Instance.AddInfoPopUp(Localization.Get("2098"), string.Empty, null);
		}
		else
		{
			SoundManager.sInstance.Play(SoundManager.SFX.FAIL, 0f);
			UIMgrMenu.Instance.AddInfoPopUp(Localization.Get("2484"), string.Empty, null);
		}
	}

	/// <summary>
	/// Shows a busy indicator while mIsResearching is true. It gives up after 20 seconds of scaled
	/// game time (Time.deltaTime), so a missing server push cannot leave it up for good.
	/// </summary>
	private IEnumerator LearnResearchingCoroutine()
	{
		float countTime = 0f;
		float endTime = 20f;
		UIMgrIndicator.Instance.IndicatorStart(null, true, false, true, false);
		while (this.mIsResearching)
		{
			countTime += Time.deltaTime;
			if (countTime >= endTime)
			{
				this.mIsResearching = false;
			}
			yield return null;
		}
		UIMgrIndicator.Instance.IndicatorEnd();
		yield break;
	}

	/// <summary>
	/// On success the player's levels are stored before anything reads them. mCurrentParam can then
	/// open a skill directly: one value is an ability code, and two values are a research code and
	/// a level.
	/// </summary>
	public void CallbackGetResearchInfo(Boomlagoon.JSON.JSONArray json)
	{
		int result = (int)json[0].Number;
		if (result == 0)
		{
			GameData.sGameData.research = json[1].Array;
			this.RefreshResearchProgressRate();
			if (GameData.sGameData.mCurrentParam != null)
			{
				if (GameData.sGameData.mCurrentParam.Length == 1)
				{
					Boomlagoon.JSON.JSONObject researches = ScriptManager.sInstance.GetResearches();
					// Searches every table entry's Ability_1 to Ability_3 for the requested
					// ability and opens the first match in the table's iteration order. It clears
					// the parameter before returning.
					foreach (KeyValuePair<string, Boomlagoon.JSON.JSONValue> current in researches)
					{
						string key = current.Key;
						Boomlagoon.JSON.JSONObject research = current.Value.Obj;
						int i = 1;
						while (i <= 3)
						{
							int abilityCode = research["Ability_" + i].Int;
							if (abilityCode != 0)
							{
								if (abilityCode == GameData.sGameData.mCurrentParam[0].Int)
								{
									this.OpenResearch(research["Code"].Int);
									GameData.sGameData.mCurrentParam = null;
									return;
								}
							}
							i++;
						}
					}
				}
				else if (GameData.sGameData.mCurrentParam.Length == 2)
				{
					int researchCode = GameData.sGameData.mCurrentParam[0].Int;
					int level = GameData.sGameData.mCurrentParam[1].Int;
					this.OpenResearch(researchCode);
				}
				// Cleared whether or not a match was found, so the request is used only once.
				GameData.sGameData.mCurrentParam = null;
			}
		}
	}

	/// <summary>
	/// Rebuilds one row per group with a completion bar. The group number is the code's thousands
	/// digit, for example 30103005 gives 3.
	/// </summary>
	public void RefreshResearchProgressRate()
	{
		if (GameData.sGameData.research == null)
		{
			return;
		}
		Boomlagoon.JSON.JSONObject researches = ScriptManager.sInstance.GetResearches();
		Dictionary<UIMgrAcademy.ResearchGroup, UIMgrAcademy.ResearchSkillInfo> groupInfos = new Dictionary<UIMgrAcademy.ResearchGroup, UIMgrAcademy.ResearchSkillInfo>();
		// All group rows are rebuilt on every refresh, so existing row objects must not be kept
		// elsewhere. tutorialObj is the exception: it is cleared here and set again to the new TRAP row.
		NGUITools.DestroyChildren(this.gridResearchGroup.transform);
		this.tutorialObj = null;
		foreach (KeyValuePair<string, Boomlagoon.JSON.JSONValue> current in researches)
		{
			string key = current.Key;
			Boomlagoon.JSON.JSONObject research = current.Value.Obj;
			int code = research["Code"].Int;
			UIMgrAcademy.ResearchGroup group = (UIMgrAcademy.ResearchGroup)Enum.ToObject(typeof(UIMgrAcademy.ResearchGroup), Mathf.FloorToInt(code / 1000) % 10);
			if (!groupInfos.ContainsKey(group))
			{
				groupInfos.Add(group, new UIMgrAcademy.ResearchSkillInfo());
			}
			groupInfos[group].numTotal++;
		}
		// Each entry of the player's research array is [code, level]. Codes whose group has no
		// table entries are ignored.
		for (int i = 0; i < GameData.sGameData.research.Length; i++)
		{
			Boomlagoon.JSON.JSONArray row = GameData.sGameData.research[i].Array;
			int code = row[0].Int;
			int level = row[1].Int;
			UIMgrAcademy.ResearchGroup group = (UIMgrAcademy.ResearchGroup)Enum.ToObject(typeof(UIMgrAcademy.ResearchGroup), Mathf.FloorToInt(code / 1000) % 10);
			if (groupInfos.ContainsKey(group))
			{
				groupInfos[group].numLevel += level;
			}
		}
		foreach (KeyValuePair<UIMgrAcademy.ResearchGroup, UIMgrAcademy.ResearchSkillInfo> groupInfo in groupInfos)
		{
			UIMgrAcademy.ResearchGroup group = groupInfo.Key;
			GameObject goGroup = UnityEngine.Object.Instantiate<GameObject>(this.prefabResearchGroup);
			UISprite sprIcon = Common.FindChildObject(goGroup, new string[]
			{
				"frameResearchGroup",
				"Sprite"
			}).GetComponent<UISprite>();
			UIButton btnGroup = goGroup.GetComponent<UIButton>();
			UILocalize locName = Common.FindChildObject(goGroup, "Label").GetComponent<UILocalize>();
			goGroup.GetComponent<UIWidget>().leftAnchor.target = base.gameObject.transform;
			goGroup.GetComponent<UIWidget>().leftAnchor.absolute = 0;
			goGroup.GetComponent<UIWidget>().rightAnchor.target = base.gameObject.transform;
			goGroup.GetComponent<UIWidget>().rightAnchor.absolute = 0;
			goGroup.transform.SetParent(this.gridResearchGroup.gameObject.transform, false);
			sprIcon.spriteName = "icon_3010" + (int)group + "001";
			// The row is named with the group number so OnClickResearchGroup can parse it back
			// into the enum.
			btnGroup.gameObject.name = ((int)group).ToString();
			switch (group)
			{
			case UIMgrAcademy.ResearchGroup.TROOP:
				locName.SetKey("978");
				break;
			case UIMgrAcademy.ResearchGroup.TRAP:
				locName.SetKey("979");
				// The dictionary holds TRAP at most once, so at most one row can become the
				// tutorial target on each rebuild.
				if (null == this.tutorialObj)
				{
					this.tutorialObj = goGroup;
				}
				break;
			case UIMgrAcademy.ResearchGroup.EXPEDITION:
				locName.SetKey("1803");
				break;
			case UIMgrAcademy.ResearchGroup.SPECIAL_TROOP:
				locName.SetKey("1804");
				break;
			case UIMgrAcademy.ResearchGroup.ROYAL_BOOK:
				locName.SetKey("1805");
				break;
			case UIMgrAcademy.ResearchGroup.DOMESTIC_AFFAIR:
				locName.SetKey("1806");
				break;
			case UIMgrAcademy.ResearchGroup.MILITARY_AFFAIR:
				locName.SetKey("1807");
				break;
			}
			EventDelegate eventDelegate = new EventDelegate();
			eventDelegate.SetEx(this, "OnClickResearchGroup", btnGroup.gameObject);
			EventDelegate.Add(btnGroup.onClick, eventDelegate);
			// Completion is the player's summed levels over the group's table entry count, cut
			// down to two decimals. For example, 7 / 30 = 0.2333, which becomes 23 and then 0.23.
			float progress = (float)groupInfo.Value.numLevel / (float)groupInfo.Value.numTotal;
			progress = Mathf.FloorToInt(progress * 100f) / 100f;
			UIProgressBar progressBar = Common.FindChildObject(goGroup, "frameProgress").GetComponent<UIProgressBar>();
			progressBar.value = progress;
		}
		// The grid is enabled after all rows are parented, so it acts on the finished set.
		this.gridResearchGroup.enabled = true;
	}

	public void OnClickCancelResearch()
	{
		UIMgrMenu.Instance.AddConfirmPopUp(Localization.Get("285"), Localization.Get("425"), new UIPopUpConfirm.OKCallback(this.CallbackConfirmCancelResearch), null, Localization.Get("395"), string.Empty);
	}

	/// <summary>
	/// Cancels whatever job the academy worker is running. The server identifies it by the worker
	/// code alone.
	/// </summary>
	public void CallbackConfirmCancelResearch(Boomlagoon.JSON.JSONArray data)
	{
		Boomlagoon.JSON.JSONObject sendParam = new Boomlagoon.JSON.JSONObject();
		sendParam.Add("workerCode", (double)Common.BUILDING_CODE.ACADEMY);
		Network.sNetwork.Send("cancelJob", sendParam, new Network.ActionCallback(this.CallbackCancelJob), null, true, true, false);
	}

	public void OnClickAccelResearch()
	{
		// The item popup takes its parameters as strings: the speed-up item kind and the research
		// worker code.
		UIMgrMenu.Instance.AddPopUp(Common.UI_ID.ITEM_FOR_USE, ((int)Common.CONSUMABLE.ACCELERATER_JOB_10).ToString(), ((int)Common.BUILDING_CODE.ACADEMY).ToString(), null, null);
	}

	/// <summary>
	/// Asks the server to finish the academy job at no cost, and raises the flag that the indicator
	/// waits on. Update shows this button only when the time left is within the free window.
	/// </summary>
	public void OnClickFreeResearch()
	{
		Boomlagoon.JSON.JSONObject sendParam = new Boomlagoon.JSON.JSONObject();
		sendParam.Add("workerCode", (double)Common.BUILDING_CODE.ACADEMY);
		Network.sNetwork.Send("freeFinishTask", sendParam, new Network.ActionCallback(this.CallbackFreeFinishTask), null, true, true, false);
		this.mIsResearching = true;
	}

	public void OnClickSupportResearch()
	{
		Boomlagoon.JSON.JSONObject sendParam = new Boomlagoon.JSON.JSONObject();
		sendParam.Add("workerCode", (double)Common.BUILDING_CODE.ACADEMY);
		Network.sNetwork.Send("addAllianceSupport", sendParam, new Network.ActionCallback(this.CallbackAddAllianceSupport), null, true, true, false);
	}

	/// <summary>
	/// On success the server returns the worker code and a support id. The id is recorded on that
	/// worker's job in KingdomManager.
	/// </summary>
	private void CallbackAddAllianceSupport(Boomlagoon.JSON.JSONArray json)
	{
		int result = (int)json[0].Number;
		if (result == 0)
		{
			int workerCode = json[1].Int;
			long supportID = json[2].Long;
			KingdomManager.sInstance.UpdateJobSupportID(workerCode, supportID);
		}
	}

	/// <summary>
	/// The indicator starts only after the server accepts. It then stays up until the update push
	/// triggers RefreshSkills or 20 seconds pass.
	/// </summary>
	private void CallbackFreeFinishTask(Boomlagoon.JSON.JSONArray json)
	{
		int result = json[0].Int;
		if (result == 0)
		{
			base.StartCoroutine(this.LearnResearchingCoroutine());
		}
	}

	/// <summary>
	/// numTotal counts table entries in a group, and numLevel sums the player's levels in it.
	/// </summary>
	private class ResearchSkillInfo
	{
		public int numTotal;

		public int numLevel;
	}

	/// <summary>
	/// Numbered from 1 to match the group digit in research codes, in order from TROOP (1) to
	/// MILITARY_AFFAIR (7). Both the code-to-group casts and the row names depend on these values.
	/// </summary>
	private enum ResearchGroup
	{
		TROOP = 1,
		TRAP,
		EXPEDITION,
		SPECIAL_TROOP,
		ROYAL_BOOK,
		DOMESTIC_AFFAIR,
		MILITARY_AFFAIR
	}
}
