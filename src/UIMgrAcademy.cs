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
	public static UIMgrAcademy sInstance;

	public GameObject panel1;

	public GameObject panel4_1;

	protected UIMgrNeedUpgrade uiResearchNeedUpgrade;

	protected UIMgrBuildingInformation uiResearchIformation;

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

	public GameObject[] goLine;

	public GameObject[] goBar;

	private UIMgrAcademy.ResearchGroup mResearchGroup;

	public UILabel lblTimeToResearch1;

	public UILabel lblTimeToResearch2;

	private int mCurrentResearchCode;

	private int mNowSkillCode;

	public UILabel lblResearchInfoTitle;

	private bool mIsResearching;

	[HideInInspector]
	public GameObject tutorialObj;

	[HideInInspector]
	public GameObject tutorialObjAcademy2;

	private void Awake()
	{
		global::UIMgrAcademy.sInstance = this;
		base.InitRoot(false);
		GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(KOSResources.sKOSResources.gameObjects[105]);
		this.uiResearchNeedUpgrade = gameObject.GetComponent<UIMgrNeedUpgrade>();
		gameObject.transform.SetParent(base.gameObject.transform, false);
		gameObject.SetActive(false);
		// The need-upgrade panel is stretched to this screen's width. Both child panels start
		// hidden and are shown through ChangePanel.
		gameObject.GetComponent<UIWidget>().leftAnchor.target = base.gameObject.transform;
		gameObject.GetComponent<UIWidget>().leftAnchor.absolute = 0;
		gameObject.GetComponent<UIWidget>().rightAnchor.target = base.gameObject.transform;
		gameObject.GetComponent<UIWidget>().rightAnchor.absolute = 0;
		GameObject gameObject2 = UnityEngine.Object.Instantiate<GameObject>(KOSResources.sKOSResources.gameObjects[106]);
		this.uiResearchIformation = gameObject2.GetComponent<UIMgrBuildingInformation>();
		gameObject2.transform.SetParent(base.gameObject.transform, false);
		gameObject2.SetActive(false);
		UIButton component = Common.FindChildObject(this.uiTop.panelResearch, "btnInformation").GetComponent<UIButton>();
		EventDelegate eventDelegate = new EventDelegate();
		eventDelegate.SetEx(this, "OnClickResearchInformation", component.gameObject);
		EventDelegate.Add(component.onClick, eventDelegate);
		UIButton component2 = Common.FindChildObject(this.uiTop.panelResearch, "btnUpgrade").GetComponent<UIButton>();
		EventDelegate eventDelegate2 = new EventDelegate();
		eventDelegate2.SetEx(this, "OnClickDoResearch", component2.gameObject);
		EventDelegate.Add(component2.onClick, eventDelegate2);
		UIButton component3 = Common.FindChildObject(this.uiTop.panelResearch, "btnUpgradeNow").GetComponent<UIButton>();
		EventDelegate eventDelegate3 = new EventDelegate();
		eventDelegate3.SetEx(this, "OnClickDoResearchNow", component3.gameObject);
		EventDelegate.Add(component3.onClick, eventDelegate3);
		Network.sNetwork.mSocket.On("research.update", new Action<SocketIOEvent>(this.CallbackResearchUpdate));
		this.ChangePanel(this.panel1, true);
		Boomlagoon.JSON.JSONObject json = new Boomlagoon.JSON.JSONObject();
		// The research info request fills the group progress. Until it answers, the group grid
		// stays empty.
		Network.sNetwork.Send("getResearchInfo", json, new Network.ActionCallback(this.CallbackGetResearchInfo), null, true, true, false);
	}

	private void OnDestroy()
	{
		Debug.Log("OnDestroy 研究所Panel");
		base.DestroyRoot();
		// Off receives a new delegate, but delegates with the same target and method compare
		// equal, so this removes the handler added in Awake. Without it, pushes would reach a
		// destroyed screen.
		Network.sNetwork.mSocket.Off("research.update", new Action<SocketIOEvent>(this.CallbackResearchUpdate));
	}

	public void CallbackResearchUpdate(SocketIOEvent e)
	{
		JSONObject2 field = e.data.GetField("data");
		int num = field[0].Int;
		int num2 = field[1].Int;
		// A research.update push redraws both the group bars and the skill tree. The tree refresh
		// also ends the indicator.
		this.RefreshResearchProgressRate();
		this.RefreshSkills();
	}

	private void Update()
	{
		if (this.mKingdomGround == null)
		{
			return;
		}
		// The running research is the job whose workerCode is 40100102. Only the first such job in
		// the list is used.
		CommonData.JobInfo jobInfo = null;
		for (int i = 0; i < KingdomManager.sInstance.mJobList.Count; i++)
		{
			CommonData.JobInfo jobInfo2 = KingdomManager.sInstance.mJobList[i];
			if (jobInfo2.workerCode == 40100102)
			{
				jobInfo = jobInfo2;
				break;
			}
		}
		if (jobInfo != null)
		{
			int jobCode = jobInfo.jobCode;
			int num = (int)jobInfo.value;
			Boomlagoon.JSON.JSONObject jSONObject = ScriptManager.sInstance.GetResearch(jobCode, num);
			this.mNowSkillCode = jobCode;
			this.sprIcon1.atlas = KOSResources.sKOSResources.GetAtlas(jSONObject["Atlas"].Str);
			this.sprIcon1.spriteName = jSONObject["Asset"].Str;
			this.sprIcon1.gameObject.SetActive(true);
			this.sprIcon4.atlas = KOSResources.sKOSResources.GetAtlas(jSONObject["Atlas"].Str);
			this.sprIcon4.spriteName = jSONObject["Asset"].Str;
			this.sprIcon4.gameObject.SetActive(true);
			this.lblSlider1.valuePerOne = 1;
			this.lblSlider4.valuePerOne = 1;
			this.lblSlider1.maxValue = (int)jobInfo.totalTime;
			this.lblSlider4.maxValue = (int)jobInfo.totalTime;
			// Progress is the elapsed share of totalTime. With totalTime 600 and 150 seconds left,
			// the bar reads 0.75.
			this.bar1.value = 1f - (float)(jobInfo.finishTimeStamp - GameData.sGameData.GetDBTimestamp()) / (float)jobInfo.totalTime;
			this.bar4.value = 1f - (float)(jobInfo.finishTimeStamp - GameData.sGameData.GetDBTimestamp()) / (float)jobInfo.totalTime;
			this.lblProgressResearchName_1.text = Localization.Get(jSONObject["Name_Code"].Str) + " Lv." + num;
			this.lblProgressResearchName_2.text = Localization.Get(jSONObject["Name_Code"].Str) + " Lv." + num;
			this.panelMid1_1.SetActive(false);
			this.panelMid4_1.SetActive(false);
			this.panelMid1_2.SetActive(true);
			this.panelMid4_2.SetActive(true);
			GameObject gameObject = null;
			// Buttons are toggled only on the progress panel that is currently shown.
			if (this.currentPanel == this.panel1)
			{
				gameObject = this.panelMid1_2;
			}
			else if (this.currentPanel == this.panel4_1)
			{
				gameObject = this.panelMid4_2;
			}
			if (gameObject != null)
			{
				int freeTime = GameData.sGameData.GetFreeTime();
				UIButton component = Common.FindChildObject(gameObject, "btnAccel").GetComponent<UIButton>();
				UIButton component2 = Common.FindChildObject(gameObject, "btnFree").GetComponent<UIButton>();
				UIButton component3 = Common.FindChildObject(gameObject, "btnSupport").GetComponent<UIButton>();
				component.gameObject.SetActive(true);
				component2.gameObject.SetActive(false);
				component3.gameObject.SetActive(false);
				// Once the remaining time is within the free-finish allowance, the free button
				// replaces the speed-up button. The support button is always hidden here.
				if (jobInfo.finishTimeStamp - GameData.sGameData.GetDBTimestamp() <= (long)freeTime)
				{
					component2.gameObject.SetActive(true);
					component.gameObject.SetActive(false);
					component3.gameObject.SetActive(false);
				}
			}
		}
		else
		{
			this.panelMid1_1.SetActive(true);
			this.panelMid4_1.SetActive(true);
			this.panelMid1_2.SetActive(false);
			this.panelMid4_2.SetActive(false);
		}
	}

	public override void OnChangePanel()
	{
		base.OnChangePanel();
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

	private void OnClickResearchInformation(GameObject go)
	{
		int skillCode = this.mCurrentResearchCode;
		int researchLevel = GameData.sGameData.GetResearchLevel(skillCode);
		this.uiResearchIformation.SetResearchData(skillCode, researchLevel);
		this.ChangePanel(this.uiResearchIformation.gameObject, true);
	}

	public void OnClickResearchGroup(GameObject go)
	{
		// go.name is the numeric string set in RefreshResearchProgressRate. Enum.Parse accepts "3"
		// and gives EXPEDITION.
		this.mResearchGroup = (UIMgrAcademy.ResearchGroup)Enum.Parse(typeof(UIMgrAcademy.ResearchGroup), go.name, true);
		this.RefreshSkills();
		this.ChangePanel(this.panel4_1, true);
		GameObject gameObject = Common.FindChildObject(this.panel4_1, "panelDetail");
		UIScrollView component = Common.FindChildObject(gameObject, "scrContents").GetComponent<UIScrollView>();
		component.OnEnableResetPosition = false;
		if (component)
		{
			component.ResetPosition();
		}
	}

	public void RefreshSkills()
	{
		GameObject gameObject = Common.FindChildObject(this.panel4_1, "panelDetail");
		UIScrollView component = Common.FindChildObject(gameObject, "scrContents").GetComponent<UIScrollView>();
		GameObject gameObject2 = null;
		// Indexed iteration works while destroying children because Object.Destroy takes effect
		// after the current frame. Outline, front and end are kept as fixed parts of the layout.
		for (int i = 0; i < component.transform.childCount; i++)
		{
			Transform child = component.transform.GetChild(i);
			if (child.gameObject.name != "Outline" && child.gameObject.name != "front" && child.gameObject.name != "end")
			{
				UnityEngine.Object.Destroy(child.gameObject);
			}
			else if (child.gameObject.name == "end")
			{
				gameObject2 = child.gameObject;
			}
		}
		Boomlagoon.JSON.JSONObject jSONObject = ScriptManager.sInstance.mData["researchRoot"].Obj;
		int num = 0;
		int num2 = 0;
		int num3 = 450;
		// Rows are laid out top-down: row 1 sits at y 380 and each later row 410 lower, so row 2
		// is at -30 and row 3 at -440. num3 keeps the lowest row's y, and num keeps the previous
		// row's skill count.
		int num4 = 380;
		// Rows come from LocR, starting at 1. The loop stops at the first row with no level-1
		// skill in this group, and never runs past row 99.
		for (int j = 1; j < 100; j++)
		{
			num2 = 0;
			bool flag = false;
			int num5 = 375;
			bool flag2 = false;
			foreach (KeyValuePair<string, Boomlagoon.JSON.JSONValue> current in jSONObject)
			{
				int num6 = int.Parse(current.Key);
				Boomlagoon.JSON.JSONObject obj = current.Value.Obj;
				if (obj["Level"].Int != 1)
				{
					continue;
				}
				// Here the group is the code's thousands digits modulo 100, while other places use
				// modulo 10. For a code of 30105001, 30105 % 100 and 30105 % 10 both give 5
				// (ROYAL_BOOK).
				global::UIMgrAcademy.ResearchGroup researchGroup = (global::UIMgrAcademy.ResearchGroup)Enum.ToObject(typeof(global::UIMgrAcademy.ResearchGroup), num6 / 1000 % 100);
				if (researchGroup != this.mResearchGroup)
				{
					continue;
				}
				int num7 = obj["LocR"].Int;
				int num8 = obj["LocC"].Int;
				if (num7 == j)
				{
					num2++;
					obj = ScriptManager.sInstance.GetResearch(num6, 1);
					// flag holds the CanResearchLearn result for the last skill of this row that
					// the loop reaches. It decides whether the highlighted bar is drawn over the
					// connecting line.
					flag = GameData.sGameData.CanResearchLearn(obj["Code"].Int);
				}
			}
			bool flag3 = false;
			foreach (KeyValuePair<string, Boomlagoon.JSON.JSONValue> current2 in jSONObject)
			{
				int num9 = int.Parse(current2.Key);
				Boomlagoon.JSON.JSONObject obj = current2.Value.Obj;
				if (obj["Level"].Int != 1)
				{
					continue;
				}
				global::UIMgrAcademy.ResearchGroup researchGroup = (global::UIMgrAcademy.ResearchGroup)Enum.ToObject(typeof(global::UIMgrAcademy.ResearchGroup), num9 / 1000 % 100);
				if (researchGroup != this.mResearchGroup)
				{
					continue;
				}
				int num10 = obj["LocR"].Int;
				int num11 = obj["LocC"].Int;
				// Column x is LocC * 40, so LocC 3 puts the icon at x 120.
				int num12 = num11 * 40;
				if (num10 == j)
				{
					if (num4 < num3)
					{
						num3 = num4;
					}
					flag2 = true;
					GameObject gameObject3 = UnityEngine.Object.Instantiate<GameObject>(KOSResources.sKOSResources.gameObjects[40], new Vector3((float)num12, (float)num4, 1f), default(Quaternion));
					RectTransform component2 = gameObject3.GetComponent<RectTransform>();
					gameObject3.transform.SetParent(component.transform, false);
					EventDelegate eventDelegate = new EventDelegate();
					eventDelegate.SetEx(this, "OnClickSkillIcon", gameObject3);
					EventDelegate.Add(gameObject3.GetComponent<UIButton>().onClick, eventDelegate);
					ControlResearchIcon component3 = gameObject3.GetComponent<ControlResearchIcon>();
					component3.SetSkillCode(obj["Code"].Int, -1);
					// While the tutorial runs, the icon for this code is stored for it, and the
					// scroll view stops resetting its position on enable so the icon keeps its
					// laid-out place.
					if (UIMgrTutorial.sInstance && UIMgrTutorial.sInstance.isON && obj["Code"].Int == 30102016 && null == this.tutorialObjAcademy2)
					{
						this.tutorialObjAcademy2 = gameObject3;
						component.OnEnableResetPosition = false;
						component.afterOnEnableResetPosition = false;
					}
					obj = ScriptManager.sInstance.GetResearch(num9, 1);
					flag = GameData.sGameData.CanResearchLearn(obj["Code"].Int);
					if (j > 1)
					{
						int num13 = 0;
						// A skill has up to six prerequisites, Pre_1 to Pre_6, each with its own
						// level. A code of 0 means the slot is empty.
						for (int k = 0; k < 6; k++)
						{
							int code = obj["Pre_" + (k + 1)].Int;
							int num14 = obj["Pre_" + (k + 1) + "_level"].Int;
							if (code != 0)
							{
								Boomlagoon.JSON.JSONObject research = ScriptManager.sInstance.GetResearch(code, num14);
								int num15 = research["LocR"].Int;
								global::UIMgrAcademy.ResearchGroup researchGroup2 = (global::UIMgrAcademy.ResearchGroup)Enum.ToObject(typeof(global::UIMgrAcademy.ResearchGroup), Mathf.FloorToInt((float)(research["Code"].Int / 1000)) % 10);
								// Only prerequisites in the same group and in the row directly
								// above count toward the single-link case.
								if (researchGroup == researchGroup2 && num15 == num10 - 1)
								{
									num13++;
								}
							}
						}
						// The per-icon straight line is used only when the skill has exactly one
						// prerequisite in the row above and both rows hold the same number of
						// skills. Once drawn, flag3 skips the shared connector below.
						if (num13 == 1 && num == num2)
						{
							flag3 = true;
							GameObject gameObject4 = UnityEngine.Object.Instantiate<GameObject>(this.goLine[0]);
							gameObject4.transform.SetParent(gameObject3.transform, false);
							if (flag)
							{
								GameObject gameObject5 = UnityEngine.Object.Instantiate<GameObject>(this.goBar[0]);
								gameObject5.transform.SetParent(gameObject3.transform, false);
							}
						}
					}
				}
			}
			if (!flag3)
			{
				GameObject gameObject6 = null;
				GameObject gameObject7 = null;
				// The shared connector is picked from the pair (skills in previous row, skills in
				// this row). Mirrored pairs such as 1→2 and 2→1 use the same goLine/goBar prefab,
				// with the rotated copy for the fan-out direction. Pairs not listed get no
				// connector.
				if (num == 1 && num2 == 2)
				{
					gameObject6 = UnityEngine.Object.Instantiate<GameObject>(this.goLine[1]);
					gameObject6.transform.localRotation = new Quaternion(0f, 0f, 180f, 0f);
					if (flag)
					{
						gameObject7 = UnityEngine.Object.Instantiate<GameObject>(this.goBar[1]);
						gameObject7.transform.localRotation = new Quaternion(0f, 0f, 180f, 0f);
					}
				}
				else if (num == 2 && num2 == 1)
				{
					gameObject6 = UnityEngine.Object.Instantiate<GameObject>(this.goLine[1]);
					if (flag)
					{
						gameObject7 = UnityEngine.Object.Instantiate<GameObject>(this.goBar[1]);
					}
				}
				else if (num == 1 && num2 == 3)
				{
					gameObject6 = UnityEngine.Object.Instantiate<GameObject>(this.goLine[3]);
					gameObject6.transform.localRotation = new Quaternion(0f, 0f, 180f, 0f);
					if (flag)
					{
						gameObject7 = UnityEngine.Object.Instantiate<GameObject>(this.goBar[3]);
						gameObject7.transform.localRotation = new Quaternion(0f, 0f, 180f, 0f);
					}
				}
				else if (num == 3 && num2 == 1)
				{
					gameObject6 = UnityEngine.Object.Instantiate<GameObject>(this.goLine[3]);
					if (flag)
					{
						gameObject7 = UnityEngine.Object.Instantiate<GameObject>(this.goBar[3]);
					}
				}
				else if (num == 1 && num2 == 4)
				{
					gameObject6 = UnityEngine.Object.Instantiate<GameObject>(this.goLine[4]);
					gameObject6.transform.localRotation = new Quaternion(0f, 0f, 180f, 0f);
					if (flag)
					{
						gameObject7 = UnityEngine.Object.Instantiate<GameObject>(this.goBar[4]);
						gameObject7.transform.localRotation = new Quaternion(0f, 0f, 180f, 0f);
					}
				}
				else if (num == 4 && num2 == 1)
				{
					gameObject6 = UnityEngine.Object.Instantiate<GameObject>(this.goLine[4]);
					if (flag)
					{
						gameObject7 = UnityEngine.Object.Instantiate<GameObject>(this.goBar[4]);
					}
				}
				else if (num == 2 && num2 == 2)
				{
					gameObject6 = UnityEngine.Object.Instantiate<GameObject>(this.goLine[5]);
					if (flag)
					{
						gameObject7 = UnityEngine.Object.Instantiate<GameObject>(this.goBar[5]);
					}
					num5 = 500;
				}
				else if (num == 2 && num2 == 3)
				{
					gameObject6 = UnityEngine.Object.Instantiate<GameObject>(this.goLine[6]);
					gameObject6.transform.localRotation = new Quaternion(0f, 0f, 180f, 0f);
					if (flag)
					{
						gameObject7 = UnityEngine.Object.Instantiate<GameObject>(this.goBar[6]);
						gameObject7.transform.localRotation = new Quaternion(0f, 0f, 180f, 0f);
					}
					num5 = 500;
				}
				else if (num == 3 && num2 == 2)
				{
					gameObject6 = UnityEngine.Object.Instantiate<GameObject>(this.goLine[6]);
					if (flag)
					{
						gameObject7 = UnityEngine.Object.Instantiate<GameObject>(this.goBar[6]);
					}
					num5 = 500;
				}
				else if (num == 2 && num2 == 4)
				{
					gameObject6 = UnityEngine.Object.Instantiate<GameObject>(this.goLine[7]);
					gameObject6.transform.localRotation = new Quaternion(0f, 0f, 180f, 0f);
					if (flag)
					{
						gameObject7 = UnityEngine.Object.Instantiate<GameObject>(this.goBar[7]);
						gameObject7.transform.localRotation = new Quaternion(0f, 0f, 180f, 0f);
					}
					num5 = 500;
				}
				else if (num == 4 && num2 == 2)
				{
					gameObject6 = UnityEngine.Object.Instantiate<GameObject>(this.goLine[7]);
					if (flag)
					{
						gameObject7 = UnityEngine.Object.Instantiate<GameObject>(this.goBar[7]);
					}
					num5 = 500;
				}
				else if (num == 3 && num2 == 3)
				{
					gameObject6 = UnityEngine.Object.Instantiate<GameObject>(this.goLine[8]);
					if (flag)
					{
						gameObject7 = UnityEngine.Object.Instantiate<GameObject>(this.goBar[8]);
					}
					num5 = 500;
				}
				else if (num == 3 && num2 == 4)
				{
					gameObject6 = UnityEngine.Object.Instantiate<GameObject>(this.goLine[9]);
					gameObject6.transform.localRotation = new Quaternion(0f, 0f, 180f, 0f);
					if (flag)
					{
						gameObject7 = UnityEngine.Object.Instantiate<GameObject>(this.goBar[9]);
						gameObject7.transform.localRotation = new Quaternion(0f, 0f, 180f, 0f);
					}
					num5 = 500;
				}
				else if (num == 4 && num2 == 3)
				{
					gameObject6 = UnityEngine.Object.Instantiate<GameObject>(this.goLine[9]);
					if (flag)
					{
						gameObject7 = UnityEngine.Object.Instantiate<GameObject>(this.goBar[9]);
					}
					num5 = 500;
				}
				else if (num == 4 && num2 == 4)
				{
					gameObject6 = UnityEngine.Object.Instantiate<GameObject>(this.goLine[10]);
					if (flag)
					{
						gameObject7 = UnityEngine.Object.Instantiate<GameObject>(this.goBar[10]);
					}
					num5 = 500;
				}
				if (gameObject6 != null)
				{
					// Connectors sit 165 above the current row's y. For row 2 at -30, that is 135.
					gameObject6.transform.localPosition = new Vector3(0f, (float)(num4 + 165), 0f);
					gameObject6.transform.SetParent(component.transform, false);
				}
				if (gameObject7 != null)
				{
					gameObject7.transform.localPosition = new Vector3(0f, (float)(num4 + 165), 0f);
					gameObject7.transform.SetParent(component.transform, false);
				}
			}
			if (!flag2)
			{
				break;
			}
			num = num2;
			num4 -= 410;
		}
		// The "end" marker goes 250 below the lowest row, so three rows put it at -690.
		// RefreshSkills needs a child named "end" under the scroll view to reach this line.
		gameObject2.transform.localPosition = new Vector3(0f, (float)(num3 - 250));
		// Clearing the flag here ends LearnResearchingCroutine. A research.update push calls
		// RefreshSkills, so the indicator closes when the server reports the change.
		this.mIsResearching = false;
	}

	public void OnClickSkillIcon(GameObject go)
	{
		ControlResearchIcon component = go.GetComponent<ControlResearchIcon>();
		Boomlagoon.JSON.JSONObject mData = component.mData;
		int num = mData["Code"].Int;
		this.OpenResearch(num);
	}

	public void OpenResearch(int skillCode)
	{
		int researchLevel = GameData.sGameData.GetResearchLevel(skillCode);
		this.mCurrentResearchCode = skillCode;
		Boomlagoon.JSON.JSONObject research = ScriptManager.sInstance.GetResearch(skillCode, researchLevel);
		Boomlagoon.JSON.JSONObject research2 = null;
		if (researchLevel >= research["MaxLevel"].Int)
		{
			research2 = research;
		}
		else
		{
			research2 = ScriptManager.sInstance.GetResearch(skillCode, researchLevel + 1);
		}
		this.uiTop.SetResearchData(skillCode, researchLevel);
		this.uiResearchNeedUpgrade.SetResearchData(skillCode, researchLevel);
		this.ChangePanel(this.uiResearchNeedUpgrade.gameObject, true);
		// The panel is opened before this check, so without a kingdom ground the buttons keep
		// their previous state.
		if (this.mKingdomGround == null)
		{
			return;
		}
		CommonData.JobInfo jobInfo = null;
		for (int i = 0; i < KingdomManager.sInstance.mJobList.Count; i++)
		{
			CommonData.JobInfo jobInfo2 = KingdomManager.sInstance.mJobList[i];
			if (jobInfo2.workerCode == 40100102)
			{
				jobInfo = jobInfo2;
				break;
			}
		}
		// While any research job runs, normal research is disabled. Instant research is disabled
		// only when the opened skill is the one already running.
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

	public void OnClickDoResearch()
	{
		Debug.Log("UIMgrAcademy OnClickDoresearch()");
		int num = this.mCurrentResearchCode;
		Boomlagoon.JSON.JSONObject research = ScriptManager.sInstance.GetResearch(num, 1);
		// MaxLevel is read from the skill's level-1 entry.
		if (GameData.sGameData.GetResearchLevel(num) >= research["MaxLevel"].Int)
		{
			UIMgrMenu.Instance.AddInfoPopUp(Localization.Get("2113"), string.Empty, null);
		}
		else if (this.uiResearchNeedUpgrade.CanUpgrade())
		{
			SoundManager.sInstance.Play(SoundManager.SFX.RESEARCH_START, 0f);
			Boomlagoon.JSON.JSONObject jSONObject = new Boomlagoon.JSON.JSONObject();
			jSONObject.Add("researchCode", (double)num);
			jSONObject.Add("instance", false);
			Debug.Log("Network.sNetwork.Send(CallbackLearnResearch)");
			Network.sNetwork.Send("learnResearch", jSONObject, new Network.ActionCallback(this.CallbackLearnResearch), null, true, true, false);
		}
		else
		{
			UIMgrMenu.Instance.ShowPanelUpgradeError();
		}
	}

	public void OnClickDoResearchNow()
	{
		int num = this.mCurrentResearchCode;
		Boomlagoon.JSON.JSONObject research = ScriptManager.sInstance.GetResearch(num, 1);
		if (GameData.sGameData.GetResearchLevel(num) >= research["MaxLevel"].Int)
		{
			UIMgrMenu.Instance.AddInfoPopUp(Localization.Get("2113"), string.Empty, null);
		}
		else
		{
			int researchLevel = GameData.sGameData.GetResearchLevel(num);
			if (this.uiResearchNeedUpgrade.CanUpgradeNow())
			{
				int researchInstantGold = Common.GetResearchInstantGold(num, researchLevel);
				// Gold is checked before the confirm popup. The request itself is sent only from
				// CallbackConfirmInstantResearch.
				if (GameData.sGameData.GetMyGold() < researchInstantGold)
				{
					UIMgrMenu.Instance.ShowNoGold();
				}
				else
				{
					UIMgrMenu.Instance.AddConfirmPopUp(Localization.Get("285"), Common.ConvertLocal("4481", new string[]
					{
						Common.ConvertCommaNumber((long)researchInstantGold)
					}), new UIPopUpConfirm.OKCallback(this.CallbackConfirmInstantResearch), null);
				}
			}
			else
			{
				UIMgrMenu.Instance.ShowPanelUpgradeError();
			}
		}
	}

	public void CallbackConfirmInstantResearch(Boomlagoon.JSON.JSONArray data)
	{
		SoundManager.sInstance.Play(SoundManager.SFX.RESEARCH_START, 0f);
		Boomlagoon.JSON.JSONObject jSONObject = new Boomlagoon.JSON.JSONObject();
		jSONObject.Add("researchCode", (double)this.mCurrentResearchCode);
		jSONObject.Add("instance", true);
		Network.sNetwork.Send("learnResearch", jSONObject, new Network.ActionCallback(this.CallbackLearnResearch), null, true, true, false);
		// The flag keeps the loading indicator up after a successful reply until RefreshSkills
		// clears it or 20 seconds pass.
		this.mIsResearching = true;
	}

	public void CallbackLearnResearch(Boomlagoon.JSON.JSONArray json)
	{
		Debug.Log(string.Concat(new object[]
		{
			"UIMgrAcademy CallbackLearnResearch =",
			json
		}));
		int num = (int)json[0].Number;
		if (num == 0)
		{
			SoundManager.sInstance.Play(SoundManager.SFX.SUCCESS, 0f);
			Boomlagoon.JSON.JSONArray array = json[1].Array;
			// In the tutorial the panel is closed outright and no indicator is started.
			if (UIMgrTutorial.sInstance && UIMgrTutorial.sInstance.isON)
			{
				UIMgrMenu.Instance.ClosePanel();
			}
			else
			{
				UIMgrMenu.Instance.OnClickBack();
				// For a non-instant request mIsResearching is not set in this class, so the
				// indicator loop ends at once unless the flag is already true.
				base.StartCoroutine(this.LearnResearchingCroutine());
			}
		}
		else if (num == 0)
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
	/// Shows the indicator while mIsResearching is true and forces it off after 20 seconds. This
	/// way a push that never arrives cannot leave the indicator up.
	/// </summary>
	private IEnumerator LearnResearchingCroutine()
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

	public void CallbackGetResearchInfo(Boomlagoon.JSON.JSONArray json)
	{
		int num = (int)json[0].Number;
		if (num == 0)
		{
			// GameData.research must be set before RefreshResearchProgressRate can draw, since
			// that method returns early while it is null.
			GameData.sGameData.research = json[1].Array;
			this.RefreshResearchProgressRate();
			// mCurrentParam opens a skill once when the screen is entered. One element is an
			// ability code, and the first research whose Ability_1 to Ability_3 matches it is
			// opened. Two elements give the research code directly. The param is cleared on every
			// path so later refreshes do not reopen the skill.
			if (GameData.sGameData.mCurrentParam != null)
			{
				if (GameData.sGameData.mCurrentParam.Length == 1)
				{
					Boomlagoon.JSON.JSONObject researches = ScriptManager.sInstance.GetResearches();
					foreach (KeyValuePair<string, Boomlagoon.JSON.JSONValue> current in researches)
					{
						string key = current.Key;
						Boomlagoon.JSON.JSONObject obj = current.Value.Obj;
						int i = 1;
						while (i <= 3)
						{
							int num2 = obj["Ability_" + i].Int;
							if (num2 != 0)
							{
								if (num2 == GameData.sGameData.mCurrentParam[0].Int)
								{
									this.OpenResearch(obj["Code"].Int);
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
					int @int = GameData.sGameData.mCurrentParam[0].Int;
					int int2 = GameData.sGameData.mCurrentParam[1].Int;
					this.OpenResearch(@int);
				}
				GameData.sGameData.mCurrentParam = null;
			}
		}
	}

	public void RefreshResearchProgressRate()
	{
		if (GameData.sGameData.research == null)
		{
			return;
		}
		Boomlagoon.JSON.JSONObject researches = ScriptManager.sInstance.GetResearches();
		Dictionary<UIMgrAcademy.ResearchGroup, UIMgrAcademy.ResearchSkillInfo> dictionary = new Dictionary<UIMgrAcademy.ResearchGroup, UIMgrAcademy.ResearchSkillInfo>();
		// All group rows are rebuilt on every refresh, so existing row objects must not be kept
		// elsewhere. tutorialObj is the exception: it is cleared here and set again to the new TRAP row.
		NGUITools.DestroyChildren(this.gridResearchGroup.transform);
		this.tutorialObj = null;
		foreach (KeyValuePair<string, Boomlagoon.JSON.JSONValue> current in researches)
		{
			string key = current.Key;
			Boomlagoon.JSON.JSONObject obj = current.Value.Obj;
			int key2 = obj["Code"].Int;
			// Enum.ToObject does not check range, so a group digit outside 1 to 7 still makes a
			// dictionary entry. Its button gets no label from the switch below.
			UIMgrAcademy.ResearchGroup key3 = (UIMgrAcademy.ResearchGroup)Enum.ToObject(typeof(UIMgrAcademy.ResearchGroup), Mathf.FloorToInt((float)(key2 / 1000)) % 10);
			if (!dictionary.ContainsKey(key3))
			{
				dictionary.Add(key3, new UIMgrAcademy.ResearchSkillInfo());
			}
			dictionary[key3].numTotal++;
		}
		for (int i = 0; i < GameData.sGameData.research.Length; i++)
		{
			Boomlagoon.JSON.JSONArray array = GameData.sGameData.research[i].Array;
			int @int = array[0].Int;
			int int2 = array[1].Int;
			UIMgrAcademy.ResearchGroup key4 = (UIMgrAcademy.ResearchGroup)Enum.ToObject(typeof(UIMgrAcademy.ResearchGroup), Mathf.FloorToInt((float)(@int / 1000)) % 10);
			// Server levels for groups that have no entries in the research table are ignored.
			if (dictionary.ContainsKey(key4))
			{
				dictionary[key4].numLvel += int2;
			}
		}
		foreach (KeyValuePair<UIMgrAcademy.ResearchGroup, UIMgrAcademy.ResearchSkillInfo> current2 in dictionary)
		{
			UIMgrAcademy.ResearchGroup key5 = current2.Key;
			GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.prefabResearchGroup);
			UISprite component = Common.FindChildObject(gameObject, new string[]
			{
				"frameResearchGroup",
				"Sprite"
			}).GetComponent<UISprite>();
			UIButton component2 = gameObject.GetComponent<UIButton>();
			UILocalize component3 = Common.FindChildObject(gameObject, "Label").GetComponent<UILocalize>();
			gameObject.GetComponent<UIWidget>().leftAnchor.target = base.gameObject.transform;
			gameObject.GetComponent<UIWidget>().leftAnchor.absolute = 0;
			gameObject.GetComponent<UIWidget>().rightAnchor.target = base.gameObject.transform;
			gameObject.GetComponent<UIWidget>().rightAnchor.absolute = 0;
			gameObject.transform.SetParent(this.gridResearchGroup.gameObject.transform, false);
			// For group 3 the sprite becomes "icon_30103001". The button is named after the group
			// number so OnClickResearchGroup can parse it back with Enum.Parse.
			component.spriteName = "icon_3010" + (int)key5 + "001";
			component2.gameObject.name = ((int)key5).ToString();
			switch (key5)
			{
			case UIMgrAcademy.ResearchGroup.TROOP:
				component3.SetKey("978");
				break;
			case UIMgrAcademy.ResearchGroup.TRAP:
				component3.SetKey("979");
				// The first TRAP group button is kept for the tutorial.
				if (null == this.tutorialObj)
				{
					this.tutorialObj = gameObject;
				}
				break;
			case UIMgrAcademy.ResearchGroup.EXPEDITION:
				component3.SetKey("1803");
				break;
			case UIMgrAcademy.ResearchGroup.SPECIAL_TROOP:
				component3.SetKey("1804");
				break;
			case UIMgrAcademy.ResearchGroup.ROYAL_BOOK:
				component3.SetKey("1805");
				break;
			case UIMgrAcademy.ResearchGroup.DOMESTIC_AFFAIR:
				component3.SetKey("1806");
				break;
			case UIMgrAcademy.ResearchGroup.MILITARY_AFFAIR:
				component3.SetKey("1807");
				break;
			}
			EventDelegate eventDelegate = new EventDelegate();
			eventDelegate.SetEx(this, "OnClickResearchGroup", component2.gameObject);
			EventDelegate.Add(component2.onClick, eventDelegate);
			// Progress is the sum of the player's levels in the group divided by the number of
			// table entries in that group, floored to two decimals. For example, 7 / 20 = 0.35,
			// and 0.3567 becomes 0.35. numTotal is at least 1 for every key in the dictionary, so
			// the division never divides by zero.
			float num = (float)current2.Value.numLvel / (float)current2.Value.numTotal;
			num = (float)(Mathf.FloorToInt(num * 100f) / 100f);
			UIProgressBar component4 = Common.FindChildObject(gameObject, "frameProgress").GetComponent<UIProgressBar>();
			component4.value = num;
		}
		this.gridResearchGroup.enabled = true;
	}

	public void OnClickCancelResearch()
	{
		UIMgrMenu.Instance.AddConfirmPopUp(Localization.Get("285"), Localization.Get("425"), new UIPopUpConfirm.OKCallback(this.CallbackConfirmCancelResearch), null, Localization.Get("395"), string.Empty);
	}

	public void CallbackConfirmCancelResearch(Boomlagoon.JSON.JSONArray data)
	{
		Boomlagoon.JSON.JSONObject jSONObject = new Boomlagoon.JSON.JSONObject();
		// Cancel, speed-up, free finish and alliance support all refer to the research job by its
		// worker code, not by a skill code.
		jSONObject.Add("workerCode", 40100102.0);
		Network.sNetwork.Send("cancelJob", jSONObject, new Network.ActionCallback(this.CallbackCancelJob), null, true, true, false);
	}

	public void OnClickAccelResearch()
	{
		// The item popup takes its parameters as strings: 10 and the research worker code.
		UIMgrMenu.Instance.AddPopUp(Common.UI_ID.ITEM_FOR_USE, 10.ToString(), 40100102.ToString(), null, null);
	}

	public void OnClickFreeResearch()
	{
		int num = 40100102;
		Boomlagoon.JSON.JSONObject jSONObject = new Boomlagoon.JSON.JSONObject();
		jSONObject.Add("workerCode", (double)num);
		Network.sNetwork.Send("freeFinishTask", jSONObject, new Network.ActionCallback(this.CallbackFreeFinishTask), null, true, true, false);
		// Set before the reply so the indicator started on success stays up until the tree
		// refresh.
		this.mIsResearching = true;
	}

	public void OnClickSupportResearch()
	{
		int num = 40100102;
		Boomlagoon.JSON.JSONObject jSONObject = new Boomlagoon.JSON.JSONObject();
		jSONObject.Add("workerCode", (double)num);
		Network.sNetwork.Send("addAllianceSupport", jSONObject, new Network.ActionCallback(this.CallbackAddAllianceSupport), null, true, true, false);
	}

	private void CallbackAddAllianceSupport(Boomlagoon.JSON.JSONArray json)
	{
		int num = (int)json[0].Number;
		if (num == 0)
		{
			int @int = json[1].Int;
			long long2 = json[2].Long;
			// On success the reply carries the job id and the support value, which update the
			// local job list.
			KingdomManager.sInstance.UpdateJobSupportID(@int, long2);
		}
	}

	private void CallbackFreeFinishTask(Boomlagoon.JSON.JSONArray json)
	{
		int @int = json[0].Int;
		if (@int == 0)
		{
			base.StartCoroutine(this.LearnResearchingCroutine());
		}
	}

	/// <summary>
	/// numTotal counts table entries in a group, and numLvel sums the player's levels in it.
	/// </summary>
	private class ResearchSkillInfo
	{
		public int numTotal;

		public int numLvel;
	}

	/// <summary>
	/// Values 1 to 7 match the group digit taken from a research code.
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
