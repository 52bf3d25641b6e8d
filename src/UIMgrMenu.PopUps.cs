/*
 * Drives the menu overlay: chat lines, the panel stack, popups, top-bar values and task cards.
 * OnChat picks a log list from the room prefix and keeps at most two lines per log. mCurrentPanel
 * is the open panel, and mPanelList acts as a stack of hidden panels below it, which ClosePanel
 * pops. Popup helpers create a popup, mostly through PopUpManager, then parent it under this
 * object. Refresh methods write a value into the user entry of GameData's kingdom JSON before
 * redrawing the label. RefreshTasks checks the job list against the task cards and calls
 * ResetTasks when they disagree.
 */
#define ENABLE_LOG

using UnityEngine;
using System.Collections.Generic;

using Boomlagoon.JSON;

public partial class UIMgrMenu : MonoBehaviour
{
	public void OnChat(Common.CHAT_LOG_DATA data)
	{
		string name = data.name;
		string chat = data.chat;
		int code = data.shogunCode;
		string roomID = data.roomID;
		Common.CHAT_TYPE chatType = data.chatType;
		string lang = data.lang;

		List<GameObject> chatlog = null;

		// The room ID is split at the first '#': "e#12" gives prefix "e" and suffix "12". Prefix
		// "e" goes to the global log, "a" to the alliance log, and any other prefix is dropped.
		string roomN = roomID.Substring(0, roomID.IndexOf("#"));
		if (roomN == "e")
		{
			int empireCode = -99;
			// If the suffix does not parse as an integer, the empire check is skipped and the
			// message is still shown in the global log.
			if (int.TryParse(roomID.Substring(roomID.IndexOf("#") + 1), out empireCode))
			{
				if (empireCode != GameData.sGameData.GetMyEmpireCode())
				{
					// not my event
					return;
				}
			}

			chatlog = lstGlobalChatLog;
		}
		else if (roomN == "a")
		{
			chatlog = lstAllianceChatLog;
		}
		else
		{
			// 見る必要がないイベントだから...
			return;
		}

		// update
		if (chatlog.Count >= 2)
		{
			// 下から上へ順に並べて、
			for (int i = 0; i < chatlog.Count; i++)
			{
				// Existing lines move up 40 units only when two or more are present. A single
				// first line is not shifted, because the second line is placed 40 units below it.
				GameObject item = chatlog[i];
				item.transform.localPosition = new Vector3(item.transform.localPosition.x, item.transform.localPosition.y + 40.0f, item.transform.localPosition.z);
			}
		}

		GameObject goItem = null;
		// Example: the first line sits at y=10 and the second at -30. On the third message the two
		// existing lines move to 50 and 10, the new one goes to -30, and the line at 50 is then
		// destroyed.
		float gap = ((chatlog.Count > 0) ? -30 : 10);
		goItem = GameObject.Instantiate(KOSResources.sKOSResources.gameObjects[(int)Common.PREFAB_IDX.CHAT_ITEM], new Vector3(0, gap, 0), new Quaternion());

		// 新しくチャットを事始める
		UIWidget widget = goItem.GetComponent<UIWidget>();
		UILabel label = goItem.GetComponent<UILabel>();
		// These verbatim patterns match a literal backslash pair followed by r or n: the r form is
		// removed and the n form becomes a real newline.
		chat = chat.Replace(@"\\r", string.Empty);
		chat = chat.Replace(@"\\n", "\n");

		if ((lang == string.Empty) || (lang == Localization.language))
		{
			label.text = name + ": " + chat;

			// プリンティングサイズが
			EmojiTextExtension.DoEmojiText(label, label.text);
			// Truncation grows the text one character at a time and reads printedSize after each
			// step. It stops with "..." when the width no longer grows or reaches the widget
			// width. If every prefix fits, the full text stays without an ellipsis.
			string txt = label.text;
			float prevSize = 0;
			for (int i = 1; i < txt.Length + 1; i++)
			{
				label.text = txt.Substring(0, i);
				Vector2 size = label.printedSize;

				// 이전에 필드사이즈와 같으면 break
				if (prevSize == size.x)
				{
					label.text = label.text + "...";
					break;
				}

				// 필드사이즈를 넘었으면 break;
				if (widget.width <= size.x)
				{
					label.text = label.text + "...";
					break;
				}

				prevSize = size.x;
			}
		}
		else
		{
			label.text = name + ": " + chat;

			// プリンティングサイズが
			EmojiTextExtension.DoEmojiText(label, label.text);
			// This runs the same prefix-measuring truncation as the branch above, so the language
			// test does not change the result.
			string txt = label.text;
			float prevSize = 0;
			for (int i = 1; i < txt.Length + 1; i++)
			{
				label.text = txt.Substring(0, i);
				Vector2 size = label.printedSize;

				// 이전에 필드사이즈와 같으면 break
				if (prevSize == size.x)
				{
					label.text = label.text + "...";
					break;
				}

				// 필드사이즈를 넘었으면 break;
				if (widget.width <= size.x)
				{
					label.text = label.text + "...";
					break;
				}

				prevSize = size.x;
			}
		}

		// Global lines are parented under the global panel and alliance lines under the alliance
		// panel. Both are anchored 130 from the left edge and -50 from the right. SetParent with
		// false keeps the local position set at creation.
		if (roomN == "e")
		{
			goItem.transform.SetParent(panelGlobalChatLog.transform, false);
			goItem.GetComponent<UIWidget>().leftAnchor.target = panelGlobalChatLog.transform;
			goItem.GetComponent<UIWidget>().leftAnchor.absolute = 130;

			goItem.GetComponent<UIWidget>().rightAnchor.target = panelGlobalChatLog.transform;
			goItem.GetComponent<UIWidget>().rightAnchor.absolute = -50;
		}
		else
		{
			// Only alliance lines get this green tint; global lines keep the prefab colour.
			label.color = new Color32(144, 255, 0, 255);
			goItem.transform.SetParent(panelAllianceChatLog.transform, false);
			goItem.GetComponent<UIWidget>().leftAnchor.target = panelAllianceChatLog.transform;
			goItem.GetComponent<UIWidget>().leftAnchor.absolute = 130;

			goItem.GetComponent<UIWidget>().rightAnchor.target = panelAllianceChatLog.transform;
			goItem.GetComponent<UIWidget>().rightAnchor.absolute = -50;
		}

		// The log is capped at two lines: after adding, the oldest GameObject is destroyed and its
		// entry removed.
		chatlog.Add(goItem);

		if (chatlog.Count > 2)
		{
			GameObject.Destroy(chatlog[0]);
			chatlog.RemoveAt(0);
		}
	}

	/// <summary>
	/// Destroys every alliance chat line and empties the list, so the next alliance message starts
	/// again at y=10.
	/// </summary>
	public void clearAllianceChatLog()
	{
		foreach (var item in lstAllianceChatLog)
		{
			GameObject.Destroy(item);
		}

		lstAllianceChatLog.Clear();
	}

	/// <summary>
	/// The back press is ignored while PopUpManager lists any popup. Otherwise the panel's
	/// UIMgrRoot decides, and the panel is popped only when OnBack returns true.
	/// </summary>
	public void OnClickBack()
	{
		if (PopUpManager.PopupListCount > 0)
		{
			return;
		}

		if(mCurrentPanel != null)
		{
			UIMgrRoot mgr = mCurrentPanel.GetComponent<UIMgrRoot>();
			if(mgr.OnBack())
			{
				ClosePanel();
			}
		}
	}

	/// <summary>
	/// Recurses after each close, so panels are popped one by one until OnAllBack returns false or
	/// no current panel remains.
	/// </summary>
	public void OnClickPanelAllClose()
	{
		if(mCurrentPanel != null)
		{
			UIMgrRoot mgr = mCurrentPanel.GetComponent<UIMgrRoot>();
			if(mgr.OnAllBack())
			{
				ClosePanel();
				OnClickPanelAllClose();
			}
		}
	}
	/// <summary>
	/// Acts like OnClickBack, then builds a delegate the same way AddBack does and removes it from
	/// btnBack's onClick. This is how the handler added by AddBack is taken off again after one
	/// use.
	/// </summary>
	public void OnClickAddBack()
	{
		if (PopUpManager.PopupListCount > 0)
		{
			return;
		}

		if(mCurrentPanel != null)
		{
			UIMgrRoot mgr = mCurrentPanel.GetComponent<UIMgrRoot>();
			if(mgr.OnBack())
			{
				ClosePanel();
			}
		}

		GameObject btnBack = Common.FindChildObject(panelTopBar, "btnBack");
		EventDelegate backDelegate = new EventDelegate();
        backDelegate.SetEx(this, "OnClickAddBack", btnBack);
		btnBack.GetComponent<UIButton>().onClick.Remove(backDelegate);
	}
	/// <summary>
	/// Registers OnClickAddBack on the top bar's btnBack, with the button itself given to SetEx.
	/// OnClickAddBack later removes a delegate built the same way.
	/// </summary>
	public void AddBack()
	{
		GameObject btnBack = Common.FindChildObject(panelTopBar, "btnBack");
		EventDelegate backDelegate = new EventDelegate();
        backDelegate.SetEx(this, "OnClickAddBack", btnBack);
		EventDelegate.Add(btnBack.GetComponent<UIButton>().onClick, backDelegate);
	}
	public void OnClickInventory()
	{
		OpenPanel(Common.UI_ID.PANEL_ITEM, 0, null, true);
	}

	/// <summary>
	/// Does nothing unless mPanel is set and a current panel exists. The current panel is destroyed
	/// and removed from mPanelsById, then the most recently hidden panel, if any, becomes current
	/// again.
	/// </summary>
	public void ClosePanel()
	{
		if(mPanel == false || mCurrentPanel == null)
		{
			return;
		}

        // mPanelsById tracks every open panel. mPanelList holds only the hidden panels under the
        // current one.
        mPanelsById.Remove(mCurrentPanel);

		Destroy(mCurrentPanel);
		mCurrentPanel = null;

		if(mPanelList.Count > 0)
		{
			// The last entry of mPanelList is the panel hidden most recently, so the list is used
			// as a stack.
			mCurrentPanel = mPanelList[mPanelList.Count - 1];
			mCurrentPanel.SetActive(true);
			mPanelList.Remove(mCurrentPanel);
		}
		else
		{
			// With the stack empty, the view returns to the top menu. mPanelClosing is raised,
			// which makes IsPopUp report true.
			panelTopBar.SetActive(false);
			panelTopMenu.SetActive(true);

			mPanel = false;
			mPanelClosing = true;
			mCurrentPanel = null;

			// In the EMPIRE scene the kingdom button is shown and the world-map button hidden; in
			// any other scene it is the reverse.
			if (mCurrentScene == CURRENT_SCENE.EMPIRE)
			{
				btnWorldmap.SetActive(false);
				btnKingdom.SetActive(true);
			}
			else
			{
				btnWorldmap.SetActive(true);
				btnKingdom.SetActive(false);
			}
		}
	}

	public void CloseAllPanel()
	{
		// Each pass destroys the current panel and takes the next hidden one without reactivating
		// it, since the next pass destroys it too. The scene buttons are set once, when no panel
		// is left, even if none was open at entry.
		while (true)
		{
			if (mPanel == false || mCurrentPanel == null)
			{
				if (mCurrentScene == CURRENT_SCENE.EMPIRE)
				{
					btnWorldmap.SetActive(false);
					btnKingdom.SetActive(true);
				}
				else
				{
					btnWorldmap.SetActive(true);
					btnKingdom.SetActive(false);
				}

				break;
			}

            mPanelsById.Remove(mCurrentPanel);

			Destroy(mCurrentPanel);
			mCurrentPanel = null;

			if (mPanelList.Count > 0)
			{
				mCurrentPanel = mPanelList[mPanelList.Count - 1];
				mPanelList.Remove(mCurrentPanel);
			}
			else
			{
				panelTopBar.SetActive(false);
				panelTopMenu.SetActive(true);

				mPanel = false;
				mPanelClosing = true;
				mCurrentPanel = null;
			}
		}
	}

	/// <summary>
	/// Only raises PopUpManager.mPopUp; no popup object is created here.
	/// </summary>
	public void OpenPopUp()
	{
		PopUpManager.mPopUp = true;
	}

	public GameObject AddPopUp(Common.UI_ID id, string param1 = "", string param2 = "", JSONArray param3 = null, PopUpManager.Callback func = null)
	{
		// The prefab is chosen by casting the UI_ID to an index into uiObjects. It is registered
		// with PopUpManager after being parented under this object.
		GameObject popup = Instantiate(KOSResources.sKOSResources.uiObjects[(int)id]);

		popup.transform.SetParent(this.gameObject.transform, false);
		PopUpManager.AddCustomPopUp(popup, true);

		// SetParam runs only when param1 is non-empty or param3 is non-null, so param2 or func
		// alone are never passed on.
		if (param1 != string.Empty)
		{
			popup.GetComponent<UIPopUpRoot>().SetParam(param1, param2, param3, func);
		}
		else if (param3 != null)
		{
			popup.GetComponent<UIPopUpRoot>().SetParam(param1, param2, param3, func);
		}

		return popup;
	}

	public GameObject AddInfoPopUp(string desc, string title = "", UIPopUpInfo.OKCallback cbOK = null)
	{
		// PopUpManager builds the popup; it is reparented here only when a GameObject comes back.
		GameObject popup = PopUpManager.CreateInfoPopUp(desc, title, cbOK);
		if (popup != null)
		{
			popup.transform.SetParent(this.gameObject.transform, false);
		}
		return popup;
	}

	public void AddInfoErrorPopUp(string desc, string title = "", UIPopUpInfo.OKCallback cbOK = null)
	{
		GameObject popup = PopUpManager.CreateInfoErrorPopUp(desc, title, cbOK);
		if (popup != null)
		{
			popup.transform.SetParent(this.gameObject.transform, false);
		}
	}

	/// <summary>
	/// Unlike the AddConfirmPopUp helpers, this creates the POPUP_CONFIRM prefab directly and
	/// registers it itself. The OK caption comes from localisation key "2731".
	/// </summary>
	public void AddCustomPopUp(string title, string desc, UIPopUpConfirm.OKCallback cbOK, JSONArray data)
	{
		GameObject popup = Instantiate(KOSResources.sKOSResources.uiObjects[(int)Common.UI_ID.POPUP_CONFIRM]);
		popup.transform.SetParent(this.gameObject.transform, false);
		PopUpManager.AddCustomPopUp(popup, true);

		UIPopUpConfirm ui = popup.GetComponent<UIPopUpConfirm>();
		ui.Init(title, desc, cbOK, data, Localization.Get("2731"), string.Empty);
	}

	/// <summary>
	/// Alliance tutorial panel 2 takes only an OK callback; panel 3 below also takes a cancel
	/// callback.
	/// </summary>
	public void AddAlliancePopUp1(UIPopUpAllianceTutorial.OKCallback cbOK)
	{

		GameObject popup = Instantiate(KOSResources.sKOSResources.uiObjects[(int)Common.UI_ID.POPUP_TUTORIAL_PANEL2]);
		popup.transform.SetParent(this.gameObject.transform, false);
		PopUpManager.AddCustomPopUp(popup, true);

		UIPopUpAllianceTutorial ui = popup.GetComponent<UIPopUpAllianceTutorial>();
		ui.Init(cbOK);
	}

	public void AddAlliancePopUp2(UIPopUpAllianceTutorial.OKCallback cbOK, UIPopUpAllianceTutorial.OKCallback cbCancel)
	{
		GameObject popup = Instantiate(KOSResources.sKOSResources.uiObjects[(int)Common.UI_ID.POPUP_TUTORIAL_PANEL3]);
		popup.transform.SetParent(this.gameObject.transform, false);
		PopUpManager.AddCustomPopUp(popup, true);

		UIPopUpAllianceTutorial ui = popup.GetComponent<UIPopUpAllianceTutorial>();
		ui.Init(cbOK, cbCancel);
	}

	/// <summary>
	/// Of the four AddConfirmPopUp overloads, only the one taking both OK and cancel callbacks
	/// returns the popup.
	/// </summary>
	public void AddConfirmPopUp(string title, string desc, UIPopUpConfirm.OKCallback cbOK, JSONArray data = null)
	{
		GameObject popup = PopUpManager.CreateConfirmPopUp(title, desc, cbOK, data);
		if (popup != null)
		{
			popup.transform.SetParent(this.gameObject.transform, false);
		}
	}

	public void AddConfirmPopUp(string title, string desc, UIPopUpConfirm.OKCallback cbOK, JSONArray data, string strOK, string strCancel = "")
	{
		GameObject popup = PopUpManager.CreateConfirmPopUp(title, desc, cbOK, data, strOK, strCancel);
		if (popup != null)
		{
			popup.transform.SetParent(this.gameObject.transform, false);
		}
	}

	public void AddConfirmPopUp(string title, string desc, string comment, UIPopUpConfirm.OKCallback cbOK, JSONArray data, string strOK, string strCancel = "")
	{
		GameObject popup = PopUpManager.CreateConfirmPopUp(title, desc, comment, cbOK, data, strOK, strCancel);
		if (popup != null)
		{
			popup.transform.SetParent(this.gameObject.transform, false);
		}
	}

	/// <summary>
	/// Returns the popup, which may be null when PopUpManager creates none, so callers can keep it
	/// or close it later.
	/// </summary>
	public GameObject AddConfirmPopUp(string title, string desc, UIPopUpConfirm.OKCallback cbOK, UIPopUpConfirm.OKCallback cbCancel, JSONArray data, string strOK = "", string strCancel = "")
	{
		GameObject popup = PopUpManager.CreateConfirmPopUp(title, desc, cbOK, cbCancel, data, strOK, strCancel);
		if (popup != null)
		{
			popup.transform.SetParent(this.gameObject.transform, false);
		}
		return popup;
	}

	public void AddConfirmErrorPopUp(string title, string desc, UIPopUpConfirm.OKCallback cbOK, UIPopUpConfirm.OKCallback cbCancel, JSONArray data, string strOK, string strCancel = "")
	{
		GameObject popup = PopUpManager.CreateConfirmErrorPopUp(title, desc, cbOK, cbCancel, data, strOK, strCancel);
		if (popup != null)
		{
			popup.transform.SetParent(this.gameObject.transform, false);
		}
	}

	public void RemovePopUp()
	{
		PopUpManager.RemovePopUp();
	}

	public void RemovePopUp(GameObject go)
	{
		PopUpManager.RemovePopUp(go);
	}

	/// <summary>
	/// The background panel is reactivated, when it exists, before PopUpManager closes the popup
	/// (the top one when go is null).
	/// </summary>
	public void ClosePopUp(GameObject go = null)
	{
		if (panelBackground != null)
		{
			panelBackground.SetActive(true);
		}

		PopUpManager.ClosePopUp(go);
	}

	/// <summary>
	/// Returns true whenever some UI should block input: an active tutorial, or a loading scene
	/// that is active or still loading asynchronously.
	/// </summary>
	public bool IsPopUp(GameObject go = null)
	{
		if (UIMgrTutorial.sInstance != null)
		{
			if (UIMgrTutorial.sInstance.on())
			{
				return true;
			}
		}

		if (LoadingScene.inst != null)
		{
			if (LoadingScene.inst.gameObject.activeSelf)
			{
				return true;
			}

			if (LoadingScene.inst.doneAsyncLoading() == false)
			{
				return true;
			}
		}

		if (go == null)
		{
			if (PopUpManager.mPopUp || mPanel || mPopupClosing || mPanelClosing
				|| panelEditFavorite.activeSelf)
			{
				return true;
			}
		}
		else
		{
			// When go is the current panel, only listed popups count. This keeps the panel from
			// blocking its own input even though mPanel is set.
			if (mCurrentPanel == go)
			{
				// PopUpがなければfalse
				if (PopUpManager.PopupListCount == 0)
				{
					return false;
				}
				else
				{
					// PopUpがあればtrue
					return true;
				}
			}

			// For any other object, the same flags as the null case apply: an open popup or panel,
			// a closing transition, or the favourite editor.
			if (PopUpManager.mPopUp || mPanel || mPopupClosing || mPanelClosing
				|| panelEditFavorite.activeSelf)
			{
				return true;
			}
		}

		return false;
	}

	public void RefreshShogun(int shogunCode)
	{
		GameData.sGameData.SetShogunCode(shogunCode);
		// The sprite name is built from the code: 12 gives "shogun_face_12".
		iconShogun.spriteName = "shogun_face_" + shogunCode;
		Debug.LogWarning("hoge hoge 2");
	}

	public void RefreshPower(long power)
	{
		// The new power is written into the shared kingdom JSON first, so the redraw below reads
		// it back from there.
		JSONArray kingdomInfo = GameData.sGameData.kingdomData[(int)Common.KINGDOM_IDX.KINGDOM_USER].Array;
		kingdomInfo[(int)Common.KINGDOM_USER_IDX.TOTAL_POWER] = power;
		RefreshPower();
	}

	public void RefreshPower()
	{
		JSONArray kingdomInfo = GameData.sGameData.kingdomData[(int)Common.KINGDOM_IDX.KINGDOM_USER].Array;
		long power = kingdomInfo[(int)Common.KINGDOM_USER_IDX.TOTAL_POWER].Long;
		GameObject bg = Common.FindChildObject(panelTopMenu, "imgBGFrame");
		// Power is shown with comma grouping from ConvertCommaNumber.
		labelPower.text = Common.ConvertCommaNumber(power);
	}

	public void RefreshResource(JSONArray resources)
	{
		JSONArray kingdomInfo = GameData.sGameData.kingdomData[(int)Common.KINGDOM_IDX.KINGDOM_USER].Array;
		// The whole resource array is replaced, and accumulated and total consumption are
		// recomputed before the labels are redrawn.
		kingdomInfo[(int)Common.KINGDOM_USER_IDX.RESOURCE] = resources;

		GameData.sGameData.InitAccumulateConsume();
		GameData.sGameData.RefreshTotalConsume();
		RefreshResource();
	}

	public void RefreshResource()
	{
		// The six resource buttons are found by name under panelResBtns on every call. Each label
		// shows GetResource formatted by ConvertResource.
		GameObject btnMeal = Common.FindChildObject(panelResBtns, "btnMeal");
		GameObject btnWater = Common.FindChildObject(panelResBtns, "btnWater");
		GameObject btnWood = Common.FindChildObject(panelResBtns, "btnWood");
		GameObject btnStone = Common.FindChildObject(panelResBtns, "btnStone");
		GameObject btnIron = Common.FindChildObject(panelResBtns, "btnIron");
		GameObject btnSilver = Common.FindChildObject(panelResBtns, "btnSilver");

		long meal = GameData.sGameData.GetResource(Common.RES_IDX.FOOD);
		UILabel labelMeal = Common.FindChildObject(btnMeal, "labelMeelAmount").GetComponent<UILabel>();
		labelMeal.text = Common.ConvertResource(meal);

		long water = GameData.sGameData.GetResource(Common.RES_IDX.WATER);
		UILabel labelWater = Common.FindChildObject(btnWater, "labelWaterAmount").GetComponent<UILabel>();
		labelWater.text = Common.ConvertResource(water);

		long wood = GameData.sGameData.GetResource(Common.RES_IDX.WOOD);
		UILabel labelWood = Common.FindChildObject(btnWood, "labelWoodAmount").GetComponent<UILabel>();
		labelWood.text = Common.ConvertResource(wood);

		long stone = GameData.sGameData.GetResource(Common.RES_IDX.STONE);
		UILabel labelStone = Common.FindChildObject(btnStone, "labelStoneAmount").GetComponent<UILabel>();
		labelStone.text = Common.ConvertResource(stone);

		long iron = GameData.sGameData.GetResource(Common.RES_IDX.IRON);
		UILabel labelIron = Common.FindChildObject(btnIron, "labelIronAmount").GetComponent<UILabel>();
		labelIron.text = Common.ConvertResource(iron);

		long silver = GameData.sGameData.GetResource(Common.RES_IDX.SILVER);
		UILabel labelSilver = Common.FindChildObject(btnSilver, "labelSilverAmount").GetComponent<UILabel>();
		labelSilver.text = Common.ConvertResource(silver);
	}

	public void RefreshGold(long gold)
	{
		JSONArray kingdomInfo = GameData.sGameData.kingdomData[(int)Common.KINGDOM_IDX.KINGDOM_USER].Array;
		Debug.Log("kingdomInfo[5]:" + kingdomInfo[(int)Common.KINGDOM_USER_IDX.GOLD]);
		// Gold is stored in the kingdom JSON before RefreshGold() reads it back for display. The
		// logs show the stored value before and after.
		kingdomInfo[(int)Common.KINGDOM_USER_IDX.GOLD] = gold;
		Debug.Log("GOLD:" + gold);
		Debug.Log("kingdomInfo[5]:" + kingdomInfo[(int)Common.KINGDOM_USER_IDX.GOLD]);
		RefreshGold();
	}

	public void RefreshGold()
	{
		JSONArray kingdomInfo = GameData.sGameData.kingdomData[(int)Common.KINGDOM_IDX.KINGDOM_USER].Array;
		long gold = kingdomInfo[(int)Common.KINGDOM_USER_IDX.GOLD].Long;
		Debug.Log("text_GOLD:" + labelGold.text);
		labelGold.text = Common.ConvertCommaNumber(gold);
		Debug.Log("Convert_GOLD:" + Common.ConvertCommaNumber(gold));
		Debug.Log("text_GOLD:" + labelGold.text);
	}

	public void RefreshTasks()
	{
		GameObject tasks = Common.FindChildObject(panelTask, "btnTask");

		int freetime = GameData.sGameData.GetFreeTime();

		// Jobs are sorted soonest-finishing first, using jobCompare.
		KingdomManager.sInstance.mJobList.Sort(jobCompare);

		for (int i = 0; i < KingdomManager.sInstance.mJobList.Count; i++)
		{
			CommonData.JobInfo job = KingdomManager.sInstance.mJobList[i];
			// First pass: every unfinished job, except worker codes 5000–5999 and BANK, must have
			// a card with the same shogunCode. Cards are looked up in gridTask when collapsed and
			// in detailInfo when opened. One missing card rebuilds everything through ResetTasks.
			if (job.finishTimeStamp - GameData.sGameData.GetDBTimestamp() > 0)
			{
				bool is_exist = false;
				if (!taskOpened)
				{
					if (job.workerCode >= 5000 && job.workerCode < 6000)
					{
						// これははずす、表示対象外
						continue;
					}
					else if (job.workerCode == (int)Common.BUILDING_CODE.BANK)
					{
						// これははずす、表示対象外
						continue;
					}

					// During the tutorial, with an empty grid and a tutorial task item present,
					// the refresh stops here and leaves the cards untouched.
					if(UIMgrTutorial.sInstance && UIMgrTutorial.sInstance.isON && gridTask.transform.childCount == 0)
					{
						GameObject itemTask = UIMgrTutorial.sInstance.GetItemTask();
						if(null != itemTask)
						{
							return;
						}
					}

					for (int j = 0; j < gridTask.transform.childCount; j++)
					{
						Transform childTrs = gridTask.transform.GetChild(j);
						ShougunCard card = childTrs.GetComponent<ShougunCard>();
						if(card == null)
						{
							continue;
						}

						if (job.workerCode == card.shogunCode)
						{
							is_exist = true;
							break;
						}
					}
				}
				else
				{
					if (job.workerCode >= 5000 && job.workerCode < 6000)
					{
						// これははずす、表示対象外
						continue;
					}
					else if (job.workerCode == (int)Common.BUILDING_CODE.BANK)
					{
						// これははずす、表示対象外
						continue;
					}

					for (int j = 0; j < detailInfo.transform.childCount; j++)
					{
						Transform childTrs = detailInfo.transform.GetChild(j);
						ShougunCard card = childTrs.GetComponent<ShougunCard>();
						if(card == null)
						{
							continue;
						}

						if (job.workerCode == card.shogunCode)
						{
							is_exist = true;
							break;
						}
					}
				}

				if (is_exist == false)
				{
					ResetTasks();
					return;
				}
			}
		}

		// Second pass: each gridTask card needs a matching job, even when the detail view is open.
		// The slider fills as 1 - remaining/total: total 100 and remaining 25 give 0.75.
		for (int i = 0; i < gridTask.transform.childCount; i++)
		{
			Transform childTrs = gridTask.transform.GetChild(i);
			CommonData.JobInfo jobinfo = null;

			ShougunCard card = childTrs.GetComponent<ShougunCard>();
			if (card == null)
				continue;

			bool is_exist = false;
			for (int j = 0; j < KingdomManager.sInstance.mJobList.Count; j++)
			{
				jobinfo = KingdomManager.sInstance.mJobList[j];
				if (jobinfo.workerCode == card.shogunCode)
				{
					is_exist = true;
					UISlider uSlider = childTrs.GetComponent<UISlider>();
					uSlider.value = 1.0f - (jobinfo.finishTimeStamp - GameData.sGameData.GetDBTimestamp()) / (float)jobinfo.totalTime;
					GameObject lblFree = Common.FindChildObject(childTrs.gameObject, "lblFree");
					// The free label shows once the remaining time is within the free-time
					// allowance from GetFreeTime.
					if (jobinfo.finishTimeStamp - GameData.sGameData.GetDBTimestamp() <= freetime)
					{
						lblFree.SetActive(true);
					}
					else
					{
						lblFree.SetActive(false);
					}

					// A finished job, or a card with no job at all, makes ResetTasks rebuild the
					// cards.
					if (jobinfo.finishTimeStamp <= GameData.sGameData.GetDBTimestamp())
					{
						ResetTasks();
						return;
					}
				}
			}

			if(!is_exist)
			{
				ResetTasks();
				return;
			}

		}


		// Collapsed view: the top menu height is 130 while the grid has cards and 0 otherwise.
		if(!taskOpened)
		{
			if (UIMgrTopMenu.Instance)
			{
				if(gridTask.transform.childCount > 0)
				{
					UIMgrTopMenu.Instance.SetHeight(130);
				}
				else
				{
					UIMgrTopMenu.Instance.SetHeight(0);
				}
			}
		}
		else
		{
			// Opened view: the detail cards get the same matching, progress and reset rules, using
			// UIProgressBar and a btnFree button instead.
			for (int i = 0; i < detailInfo.transform.childCount; i++)
			{
				Transform childTrs = detailInfo.transform.GetChild(i);
				CommonData.JobInfo jobinfo = null;

				ShougunCard card = childTrs.GetComponent<ShougunCard>();
				if (card == null)
					continue;

				bool is_exist = false;
				for (int j = 0; j < KingdomManager.sInstance.mJobList.Count; j++)
				{
					jobinfo = KingdomManager.sInstance.mJobList[j];
					if (jobinfo.workerCode == card.shogunCode)
					{
						is_exist = true;
						UIProgressBar uiBar = childTrs.GetComponent<UIProgressBar>();
						uiBar.value = 1.0f - (jobinfo.finishTimeStamp - GameData.sGameData.GetDBTimestamp()) / (float)jobinfo.totalTime;
						if (jobinfo.finishTimeStamp <= GameData.sGameData.GetDBTimestamp())
						{
							ResetTasks();
							return;
						}

						GameObject btnFree = Common.FindChildObject(childTrs.gameObject, "btnFree");
						if (jobinfo.finishTimeStamp - GameData.sGameData.GetDBTimestamp() <= freetime)
						{
							btnFree.SetActive(true);
						}
						else
						{
							btnFree.SetActive(false);
						}
					}
				}

				if(!is_exist)
				{
					ResetTasks();
					return;
				}
			}
		}
	}

	public void ClearTasks()
	{
		// Once NOTasks has set noTask, this returns at once; nothing in this file sets it back.
		if(noTask)
		{
			return;
		}

		// Only the detail cards are destroyed here. The top menu height then follows the count of
		// unfinished jobs: 0 when none, 130 otherwise.
		NGUITools.DestroyChildren(detailInfo.transform);

		GameObject tasks = Common.FindChildObject(panelTask, "btnTask");

		int job_count = 0;

		for (int i = 0; i < KingdomManager.sInstance.mJobList.Count; i++)
		{
			CommonData.JobInfo job = KingdomManager.sInstance.mJobList[i];
			if (job.finishTimeStamp - GameData.sGameData.GetDBTimestamp() > 0)
			{
				job_count++;
			}
		}

		if (job_count == 0)
		{
			if (UIMgrTopMenu.Instance)
			{
				UIMgrTopMenu.Instance.SetHeight(0);
			}
		}
		else
		{
			if (UIMgrTopMenu.Instance)
			{
				if(goItemInst == false)
				{
					goItemInst = true;
				}

				UIMgrTopMenu.Instance.SetHeight(130);
			}
		}
	}

	private void OnClickBigTask(GameObject go)
	{
		if (UIMgrTutorial.sInstance && UIMgrTutorial.sInstance.isON)
		{
			UIMgrTutorial.sInstance.HideItemTask();
		}

		ShougunCard card = go.GetComponent<ShougunCard>();
		int shogunCode = card.shogunCode;

		bool usedSpeedUpItem = false;
		bool usedFreeTime = false;

		// Only the listed building codes, troop types, worker code 1000 and CRAFT_EQUIPMENT enable
		// an action. For any other code both flags stay false and the click does nothing.
		switch (shogunCode)
		{
			case (int)Common.BUILDING_CODE.ACADEMY:
			case (int)Common.BUILDING_CODE.TREASURE_HOUSE:
			case (int)Common.BUILDING_CODE.WALL:
			case (int)Common.BUILDING_CODE.HOSPITAL:
			{
				usedSpeedUpItem = true;
				usedFreeTime = true;
			}
				break;

			case (int)Common.TROOP_TYPE.INFANTRY:
			case (int)Common.TROOP_TYPE.ARCHERY:
			case (int)Common.TROOP_TYPE.CAVALRY:
			case (int)Common.TROOP_TYPE.ASSASSIN:
			{
				usedSpeedUpItem = true;
				usedFreeTime = true;
			}
				break;

			case 1000:
			case (int)Const.WORKER_CODE.CRAFT_EQUIPMENT:
			{
				usedSpeedUpItem = true;
				usedFreeTime = true;
			}
				break;

			default:
				break;
		}

		CommonData.JobInfo job = KingdomManager.sInstance.GetJob(shogunCode);
		if (job == null)
		{
			return;
		}

		// Example: with freetime 300, a job with 120 seconds left takes the free path and clears
		// the grid. One with 600 seconds left opens the speed-up path.
		long gap = job.finishTimeStamp - GameData.sGameData.GetDBTimestamp();

		int freetime = GameData.sGameData.GetFreeTime();
		if (usedFreeTime)
		{
			if (gap <= freetime)
			{
				OnClickFreeTask(go);
				NGUITools.DestroyChildren(gridTask.transform);
				return;
			}
		}
		if (usedSpeedUpItem)
		{
			OnClickAccelTask(go);
			return;
		}
	}

	/// <summary>
	/// Orders jobs by ascending finishTimeStamp.
	/// </summary>
	private int jobCompare(CommonData.JobInfo a, CommonData.JobInfo b)
	{
		return a.finishTimeStamp.CompareTo(b.finishTimeStamp);
	}

	/// <summary>
	/// Empties both card containers and sets noTask, which makes later ClearTasks calls return
	/// early.
	/// </summary>
	public void NOTasks()
	{
		NGUITools.DestroyChildren(gridTask.transform);
		NGUITools.DestroyChildren(detailInfo.transform);
		noTask = true;
	}
}
