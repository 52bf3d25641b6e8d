/*
 * Drives a march-monitoring screen with three parts: ten march slots listing the player's own
 * marches, a detail area for the selected march, and a quick-menu grid that opens building panels.
 * Awake fits the movie player and fills both rows. Update then runs every frame: it refills the
 * slots, keeps the map viewport on the selected march, and fills the location, time, progress,
 * troop and state labels. When an attack or rally march reaches its finish time, StartAttacking
 * plays a tweened sprite and then the movie; once the movie stops, StartReturning shows a win or
 * lose sprite taken from mBattleResult. currentMarchInfo is shared by Update, SelectMarch and both
 * coroutines.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Boomlagoon.JSON;

public class UIMgrBattleMonitor : UIMgrRoot
{
	/// <summary>
	/// Assigned in Awake, so it points at the most recently awakened monitor.
	/// </summary>
	public static UIMgrBattleMonitor sInstance;

	/// <summary>
	/// These integer codes are what the quick-slot preference array stores and what each quick
	/// button's name holds. RefreshQuickSlot and OnClickQuickSlot both switch on them, so a new
	/// entry needs a case in both.
	/// </summary>
	public enum QUICK_MENU
	{
		booster = 0,
		castle,
		armory,
		forge,
		wall,
		barrack_1,
		barrack_2,
		barrack_3,
		barrack_4,
		academy,
		shogun,
		treasure_house
	};

	public GameObject panel1;
	public GameObject panel2;

	public UILabel	lbLocation;
	public UILabel lbTime;
	public UILabel lblState;	
	public GameObject btnAccel;
	public UIProgressBar barTime;
	public UILabel	lbNumTroops;

	public UISprite sprAnimation;
	public MoviePlayer mvPlayer;

	public GameObject goDummy;

	public UIMgrChat uiChat;

	public GameObject[] goMarchSlots;
	public GameObject goBtnQuick;
	public GameObject goBtnEditQuick;

	/// <summary>
	/// Id of the selected march, or 0 when none is selected. Update uses it to place the viewport
	/// and to re-fetch march info.
	/// </summary>
	public long mMarchID;

	public GameObject viewport;
	public GameObject viewport2;

	public GameObject mCamera; 

	bool isMoviePlaying = false;

	/// <summary>
	/// Null when no march is selected or the lookup fails. Update re-fetches it while it is null,
	/// and StartReturning may attach a made-up battle result to it.
	/// </summary>
	public CommonData.MarchInfo currentMarchInfo = null;

	/// <summary>
	/// Set to the march count at each slot refresh.
	/// </summary>
	private int mCurrentNumMarch;

	public UIGrid gridQuickSlot;

	/// <summary>
	/// While this is 0, RefreshMarchSlots auto-selects the first march it shows. Only Awake resets
	/// it, so the auto-selection happens once per instance.
	/// </summary>
	private long mFirstMarchID;

	JSONArray lstQuickSlot = new JSONArray();
	/// <summary>
	/// Time of the last location-label update; Update uses it to redraw that label at most once per
	/// second.
	/// </summary>
	DateTime prevTime = DateTime.Now;

	void Awake()
	{
		sInstance = this;

		// Position code is 0 for a player without an alliance (id 0) and 1 otherwise. OnEnable
		// repeats this so the code is current each time the screen is shown.
		if (GameData.sGameData.GetMyAllianceID() == 0)
		{
			GameData.sGameData.mCurrentPositionCode = 0;
		}
		else
		{
			GameData.sGameData.mCurrentPositionCode = 1;
		}

		mFirstMarchID = 0;

		mCamera = GameObject.Find("Camera");
		// GameObject.Find returns null when no object named "Camera" exists, and the GetComponent
		// call would then throw.
		viewport.GetComponentInChildren<UIViewport>().sourceCamera = mCamera.GetComponent<Camera>();

		// Scale factors relative to a 1080x1920 layout. On a 720x1280 screen both are about 0.667,
		// so the movie rectangle starts at y ≈ 1240 × 0.667 ≈ 827 px and takes the dummy sprite's
		// size scaled by the same factors.
		float width = Screen.width / 1080.0f;
		float height = Screen.height / 1920.0f;
		UISprite spr = goDummy.GetComponent<UISprite>();
		mvPlayer.customScreenRect = new Rect(0.0f, 1240.0f * height, spr.width * width, spr.height * height);

		mvPlayer.source = KOSResources.sKOSResources.aviMovies[1];

		mvPlayer.Reload();

		// Setting from.y and to.y to the sprite's current y keeps each replay of this tween at the
		// sprite's placed height; only the other axes can change.
		TweenPosition tpos = sprAnimation.GetComponent<TweenPosition>();
		tpos.from.y = sprAnimation.transform.localPosition.y;
		tpos.to.y = sprAnimation.transform.localPosition.y;

		RefreshMarchSlots();
		RefreshQuickSlot();
	}

	void OnEnable()
	{
		if (GameData.sGameData.GetMyAllianceID() == 0)
		{
			GameData.sGameData.mCurrentPositionCode = 0;
		}
		else
		{
			GameData.sGameData.mCurrentPositionCode = 1;
		}

		UILocalize localTitle = Common.FindChildObject(Common.FindChildObject(UIMgrMenu.Instance.panelTopBar, "labelTitle"), "Label").GetComponent<UILocalize>();
		localTitle.SetKey("976");		// 원정
	}

	public void RefreshQuickSlot()
	{
		// Reads a JSON array of QUICK_MENU codes. When the key is absent the default gives four
		// buttons: booster, castle, armory and forge. A code with no matching case still gets a
		// button, but its label stays empty.
		lstQuickSlot = JSONArray.Parse(PlayerPrefs.GetString("c_kos_cbt_quick_slot_1", "[0,1,2,3]"));

		// Old buttons are destroyed first so that a repeated refresh does not duplicate them.
		NGUITools.DestroyChildren(gridQuickSlot.gameObject.transform);

		for (int i = 0; i < lstQuickSlot.Length; ++i)
		{
			int code = lstQuickSlot[i].Int;

			GameObject go = GameObject.Instantiate(goBtnQuick);

			string menuName = string.Empty;

			QUICK_MENU menu = (QUICK_MENU)code;
			switch (menu)
			{
				case QUICK_MENU.booster:
					{
						menuName = Localization.Get("31");		// 아이템
					}
				break;
				case QUICK_MENU.castle:
					{
						menuName = Localization.Get("292");		// 성
					}
				break;
				case QUICK_MENU.armory:
					{
						menuName = Localization.Get("442");		// 무기고
					}
				break;
				case QUICK_MENU.forge:
					{
						menuName = Localization.Get("526");		// 대장간
					}
				break;
				case QUICK_MENU.wall:
					{
						menuName = Localization.Get("384");		// 방벽
					}
				break;
				case QUICK_MENU.barrack_1:
					{
						menuName = Localization.Get("915");		// 병영1
					}
				break;
				case QUICK_MENU.barrack_2:
					{
						menuName = Localization.Get("916");		// 병영2
					}
				break;
				case QUICK_MENU.barrack_3:
					{
						menuName = Localization.Get("917");		// 병영3
					}
				break;
				case QUICK_MENU.barrack_4:
					{
						menuName = Localization.Get("918");		// 병영4
					}
				break;
				case QUICK_MENU.academy:
					{
						menuName = Localization.Get("421");		// 학원
					}
				break;
				case QUICK_MENU.shogun:
					{
						menuName = Localization.Get("29");		// 쇼군
					}
				break;
				case QUICK_MENU.treasure_house:
					{
						menuName = Localization.Get("503");		// 보물창고
					}
				break;
			}

			// The code is stored in the button name, and OnClickQuickSlot parses it back from
			// there.
			go.name = code.ToString();

			EventDelegate ev = new EventDelegate();
			// Binds OnClickQuickSlot by name, passing this button, so the handler can read the
			// code from the button's name.
			ev.SetEx(this, "OnClickQuickSlot", go);
			EventDelegate.Add(go.GetComponent<UIButton>().onClick, ev);

			UILabel label = Common.FindChildObject(go, "Label").GetComponent<UILabel>();
			label.text = menuName;

			go.transform.SetParent(gridQuickSlot.transform, false);			
		}

		// The edit button is added after all the quick buttons, so it is the last child of the
		// grid.
		GameObject goEdit = GameObject.Instantiate(goBtnEditQuick);

		EventDelegate evEdit = new EventDelegate();
		evEdit.SetEx(this, "OnClickEditQuickSlot", goEdit);
		EventDelegate.Add(goEdit.GetComponent<UIButton>().onClick, evEdit);
		
		goEdit.transform.SetParent(gridQuickSlot.transform, false);		

		gridQuickSlot.enabled = true;
	}

	public void RefreshMarchSlots()
	{
		// Marches are read from the last index to the first. With nums = 3, the calls are
		// GetMarchID(2), then 1, then 0.
		int nums = UIMgrMenu.Instance.GetNumMarch();
		mCurrentNumMarch = nums;

		int idx = 0;

		for (int i = 0; i < nums; ++i)
		{
			long marchID = UIMgrMenu.Instance.GetMarchID(nums - i - 1);

			CommonData.MarchInfo info = UIMgrMenu.Instance.GetMarchInfo(marchID);

			// A march whose info lookup returns null is not filtered and still gets a slot.
			if (info != null)
			{
				if (info.mMarchType == Common.MARCH_TYPE.MARCH_TYPE_TROOPS_SUPPORT)
				{
					continue;
				}

				// Skipped marches do not advance idx, so the shown marches fill the slots from
				// slot 0 with no gaps.
				if (info.mMarchType == Common.MARCH_TYPE.MARCH_TYPE_BANDIT ||
					info.mMarchType == Common.MARCH_TYPE.MARCH_TYPE_COLLECT ||
					info.mMarchType == Common.MARCH_TYPE.MARCH_TYPE_SCOUT ||
					info.mMarchState == Common.MARCH_STATE.WORK)
				{
					continue;
				}
			}

			// The clearing loop below reaches index 9, so goMarchSlots must hold at least ten
			// entries.
			GameObject go = goMarchSlots[idx];
			GameObject goSelected = Common.FindChildObject(go, "selected");

			// Only the first march shown here is auto-selected, and only while mFirstMarchID is
			// still 0.
			if (mFirstMarchID == 0)
			{
				mFirstMarchID = marchID;
				SelectMarch(mFirstMarchID);
			}

			// The slot's name carries the march id, which OnClickMarchSlot parses back.
			go.name = marchID.ToString();
			go.GetComponent<UIButton>().isEnabled = true;

			if (mMarchID == marchID)
			{
				goSelected.SetActive(true);
			}
			else
			{
				goSelected.SetActive(false);
			}

			++idx;
		}

		// Unused slots are disabled and renamed "0", so a click on them is ignored by
		// OnClickMarchSlot.
		for (int i = idx; i < 10; ++i)
		{
			GameObject go = goMarchSlots[i];
			GameObject goSelected = Common.FindChildObject(go, "selected");

			goSelected.SetActive(false);

			go.name = "0";
			go.GetComponent<UIButton>().isEnabled = false;
		}
	}

	/// <summary>
	/// A march id of 0 clears the selection. Any other id looks up its info, which may still come
	/// back null.
	/// </summary>
	void SelectMarch(long marchID)
	{
		mMarchID = marchID;

		if (mMarchID == 0)
		{
			currentMarchInfo = null;
			return;
		}
		
		currentMarchInfo = UIMgrMenu.Instance.GetMarchInfo(mMarchID);
	}

	public void OnClickMarchSlot(GameObject go)
	{
		// Empty slots are named "0", so this returns without changing the selection.
		long marchID = long.Parse(go.name);

		if (marchID == 0)
		{
			return;
		}

		SelectMarch(marchID);
	}

	// Use this for initialization
	void Start()
	{
	}
	
	void OnDestroy()
	{
	}

	/// <summary>
	/// WIN starts the movie and picks "win_1" or "win_2", because Random.Range with int arguments
	/// excludes the maximum. LOSE always gives "lose_1", since Range(1, 1) returns 1. ATTACK and
	/// DEFENCE change nothing.
	/// </summary>
	public void ChangeState(Common.BM_STATE state)
	{
		switch (state)
		{
		case Common.BM_STATE.NONE:
			{
				sprAnimation.gameObject.SetActive(false);
			}
			break;
		case Common.BM_STATE.ATTACK:
			{
			}
			break;
		case Common.BM_STATE.DEFENCE:
			{
			}
			break;
		case Common.BM_STATE.WIN:
			{
				mvPlayer.play = true;
				sprAnimation.spriteName = "win_" + UnityEngine.Random.Range(1, 3);
			}
			break;
		case Common.BM_STATE.LOSE:
			{
				sprAnimation.spriteName = "lose_" + UnityEngine.Random.Range(1, 1);
			}
			break;
		}
	}
	
	// Update is called once per frame
	void Update()
	{
		// Rebuilding the slots every frame lets the list follow new or finished marches without
		// any event.
		RefreshMarchSlots();

		// bClose becomes false when UIMgrMenu reports this object as a pop-up. Every branch below
		// then passes bClose where it would show the viewport, so the viewport stays hidden.
		bool bClose = true;
		if (UIMgrMenu.Instance.IsPopUp(this.gameObject))
		{
			bClose = false;
		}

		// The viewport follows the selected march's map position; its local z is then reset to 0
		// to keep it in the UI plane.
		if (viewport.activeSelf && UIMgrEmpire.Instance != null)
		{
			Vector3 pos = UIMgrEmpire.Instance.GetMarchPos(mMarchID);
			viewport.transform.position = pos;
			Vector3 localPos = viewport.transform.localPosition;
			localPos.z = 0;
			viewport.transform.localPosition = localPos;
			viewport2.GetComponent<UIViewport>().fullSize = 1000f;
		}

		if (UIMgrEmpire.Instance == null)
		{
			return;
		}

		// With no march of the player's own left, a movie that has finished is followed by the
		// result sprite. Without a movie, the screen switches to panel2.
		if (!UIMgrMenu.Instance.IsExistMyMarch())
		{
			if (mvPlayer.gameObject.activeSelf)
			{
				if (mvPlayer.play == false)
				{
					StartCoroutine(StartReturning());
				}

				return;
			}

			panel1.SetActive(false);
			panel2.SetActive(true);

			viewport.SetActive(bClose);
			return;
		}

		// Retries the lookup each frame until the selected march's info becomes available.
		if (currentMarchInfo == null) 
		{
			currentMarchInfo = UIMgrMenu.Instance.GetMarchInfo(mMarchID);
		}


		bool bTimerActive = false;

		if (currentMarchInfo == null) 
		{
			sprAnimation.gameObject.SetActive(false);
			mvPlayer.gameObject.SetActive(false);
			viewport.SetActive(bClose);
			bTimerActive = false;
		}
		else if (currentMarchInfo.mMarchState == Common.MARCH_STATE.MARCH_TO_TARGET &&
			currentMarchInfo.mBattleResult == null)
		{
			// An attack march past its finish time with no battle result yet starts the attack
			// animation. The check that the sprite and the movie are both inactive stops it from
			// restarting every frame while it plays.
			if (currentMarchInfo.mMyMarchFinishTime <= GameData.sGameData.GetDBTimestamp() &&
				currentMarchInfo.mMarchType == Common.MARCH_TYPE.MARCH_TYPE_ATTACK)
			{
				bTimerActive = false;
				if (!sprAnimation.gameObject.activeSelf && !mvPlayer.gameObject.activeSelf)
				{
					viewport.SetActive(false);
					StartCoroutine(StartAttacking());
				}
			}
			else
			{
				bTimerActive = true;
				viewport.SetActive(bClose);
			}
		}
		else if (currentMarchInfo.mMarchState == Common.MARCH_STATE.RALLY_TO_TARGET)
		{
			// A rally march reaching its finish time gets the same attack animation as an attack
			// march.
			if (currentMarchInfo.mMyMarchFinishTime <= GameData.sGameData.GetDBTimestamp() &&
				currentMarchInfo.mMarchType == Common.MARCH_TYPE.MARCH_TYPE_RALLY)
			{
				bTimerActive = false;
				if (!sprAnimation.gameObject.activeSelf && !mvPlayer.gameObject.activeSelf)
				{
					viewport.SetActive(false);
					StartCoroutine(StartAttacking());
				}
			}
			else
			{
				bTimerActive = true;
				viewport.SetActive(bClose);
			}
		}
		else if (currentMarchInfo.mMarchState == Common.MARCH_STATE.MARCH_TO_HOME)
		{
			// On the way home, the timer and viewport appear only while neither the result sprite
			// nor the movie is showing.
			if (!sprAnimation.gameObject.activeSelf && !mvPlayer.gameObject.activeSelf)
			{
				bTimerActive = true;
				viewport.SetActive(bClose);				
			}								
		}
		else
		{
			if (!sprAnimation.gameObject.activeSelf && !mvPlayer.gameObject.activeSelf)
			{
				bTimerActive = true;
				viewport.SetActive(bClose);
			}
		}		

		// The movie object still active while play is false is the signal that the battle movie
		// has ended, so the result is shown next.
		if (mvPlayer.gameObject.activeSelf && mvPlayer.play == false)
		{
			StartCoroutine(StartReturning());
		}

		if (!gameObject.activeSelf || currentMarchInfo == null)
		{
			return;
		}

		// Start and finish times are in seconds. The progress line below scales the finish time by
		// 1000 to compare it with the millisecond clock. Example: start 1000, finish 1100, now
		// 1,025,000 ms gives remaining 75,000 / 100 / 1000 = 0.75, so the bar shows 0.25.
		long marchDuration = currentMarchInfo.mMyMarchFinishTime - currentMarchInfo.mMyMarchStartTime;
		
		TimeSpan ts = DateTime.Now - prevTime;
		if (ts.TotalMilliseconds >= 1000)
		{
			lbLocation.text = Common.ConvertLocation(currentMarchInfo.mEmpireCode, currentMarchInfo.mX2, currentMarchInfo.mY2);
			prevTime = DateTime.Now;
		}

		lbTime.text = Common.ConvertSecToTimeString(currentMarchInfo.mMyMarchFinishTime - GameData.sGameData.GetDBTimestamp(), Common.CONVERT_SEC_TYPE.TYPE1);

		barTime.value = 1.0f - ((float)(currentMarchInfo.mMyMarchFinishTime * 1000 - GameData.sGameData.GetDBTimestampMilliSec()) / (float)marchDuration / 1000f);

		lbNumTroops.text = Common.ConvertCommaNumber(currentMarchInfo.mMyMarchNumTroops);

		string marchTypeName = string.Empty;
		// bAccelActive false hides the accelerate button. bAccelActiveSpeedUp false keeps the
		// button visible but disabled; that happens only for a rally march that is not heading
		// home.
		bool bAccelActiveSpeedUp = true;
		bool bAccelActive = true;

		switch (currentMarchInfo.mMarchType)
		{
		case Common.MARCH_TYPE.MARCH_TYPE_ATTACK: marchTypeName = Localization.Get("595"); break;	// 약탈
		case Common.MARCH_TYPE.MARCH_TYPE_BANDIT: marchTypeName = Localization.Get("1874"); break;	// 무법자 토벌
		case Common.MARCH_TYPE.MARCH_TYPE_CAMPING: marchTypeName = Localization.Get("1941"); break;	// 야생채집
		case Common.MARCH_TYPE.MARCH_TYPE_COLLECT: marchTypeName = Localization.Get("594"); break;	// 채집
		case Common.MARCH_TYPE.MARCH_TYPE_RALLY: marchTypeName = Localization.Get("436");	// 집결
			bAccelActiveSpeedUp = currentMarchInfo.mMarchState == Common.MARCH_STATE.MARCH_TO_HOME;
			break;
		case Common.MARCH_TYPE.MARCH_TYPE_RESOURCE_SUPPORT: marchTypeName = Localization.Get("1051"); break;	// 보급
		case Common.MARCH_TYPE.MARCH_TYPE_SCOUT: marchTypeName = Localization.Get("596"); break;								// 정찰
		case Common.MARCH_TYPE.MARCH_TYPE_TROOPS_SUPPORT: marchTypeName = Localization.Get("1052"); break;	// 증원
		}

		// States with no case here leave lblState showing its previous text.
		switch (currentMarchInfo.mMarchState)
		{
		case Common.MARCH_STATE.MARCH_TO_TARGET:
			{
				lblState.text = marchTypeName + " " + Localization.Get("1924");		// 목표로 이동
			}
			break;
		case Common.MARCH_STATE.RALLY_TO_TARGET_LEADER:
		case Common.MARCH_STATE.RALLY_TO_TARGET:
			{
				lblState.text = marchTypeName + " " + Localization.Get("1924");		// 목표로 이동
			}
			break;
		case Common.MARCH_STATE.WORK:
			{
				bAccelActive = false;
				if (currentMarchInfo.mMarchType == Common.MARCH_TYPE.MARCH_TYPE_COLLECT)
				{
					lblState.text = marchTypeName + " " + Localization.Get("1926");		// 채집 중
				}
				else if (currentMarchInfo.mMarchType == Common.MARCH_TYPE.MARCH_TYPE_TROOPS_SUPPORT)
				{
					barTime.gameObject.SetActive(false);
					lblState.text = marchTypeName + " " + Localization.Get("2181");		// 점령 중
				}
				else if (currentMarchInfo.mMarchType == Common.MARCH_TYPE.MARCH_TYPE_CAMPING)
				{
					barTime.gameObject.SetActive(false);
					lblState.text = marchTypeName + " " + Localization.Get("2181");		// 점령 중
				}
			}
			break;
		case Common.MARCH_STATE.MARCH_TO_HOME:
			{
				lblState.text = marchTypeName + " " + Localization.Get("1925");		// 본성으로 이동
			}
			break;
		case Common.MARCH_STATE.MARCH_TO_RALLY:
			{
				bAccelActive = false;
				lblState.text = marchTypeName + " " + Localization.Get("1927");		// 집결지로 이동
			}
			break;
		case Common.MARCH_STATE.RALLY:
			{
				bAccelActive = false;
				lblState.text = marchTypeName + " " + Localization.Get("1928");		// 집결 중
			}
			break;
		}	

		// The button's enabled state is written only when it differs from the wanted value.
		if (btnAccel != null)
		{
			btnAccel.SetActive(bAccelActive);
			UIButton btn = btnAccel.GetComponent<UIButton>();
			if (!bAccelActiveSpeedUp)
			{
				if (btn.isEnabled)
				{
					btn.isEnabled = false;
				}
			}
			else
			{
				if (btn.isEnabled == false)
				{
					btn.isEnabled = true;
				}
			}
		}

		// The timer bar and the time label are shown or hidden together, following the branch
		// chosen above.
		if (bTimerActive)
		{
			barTime.gameObject.SetActive(true);

			lbTime.gameObject.SetActive(true);
		}
		else
		{
			barTime.gameObject.SetActive(false);

			lbTime.gameObject.SetActive(false);
		}

		// panel1 holds the detail view for an active march; panel2 is shown only when the player
		// has no march.
		panel1.SetActive(true);
		panel2.SetActive(false);
	}
	
	/// <summary>
	/// The sprite is picked from the march id: id 7 gives 7 % 3 + 1 = 2, that is "att_2". While the
	/// sprite is active during the one-second wait, Update does not start this coroutine again.
	/// After the wait, the movie takes over.
	/// </summary>
	IEnumerator StartAttacking()
	{
		sprAnimation.spriteName = "att_" + (currentMarchInfo.mMarchID % 3 + 1);
		sprAnimation.gameObject.SetActive(true);

		UILabel lblResult = Common.FindChildObject(sprAnimation.gameObject, "lblResult").GetComponent<UILabel>();
		lblResult.text = string.Empty;

		TweenPosition tpos = sprAnimation.GetComponent<TweenPosition>();
		tpos.ResetToBeginning();
		tpos.PlayForward();

		yield return new WaitForSeconds(1.0f);

		mvPlayer.play = true;
		mvPlayer.gameObject.SetActive(true);
		
		sprAnimation.gameObject.SetActive(false);
	}

	/// <summary>
	/// When no battle result exists and UIMgrMenu no longer knows the march, a one-element result
	/// [1] is attached. That value is not 0, so it is shown as a loss.
	/// </summary>
	IEnumerator StartReturning()
	{
		if (currentMarchInfo != null)
		{
			if (currentMarchInfo.mBattleResult == null && UIMgrMenu.Instance.GetMarchInfo(mMarchID) == null)
			{
				currentMarchInfo.mBattleResult = new JSONObject2();
				currentMarchInfo.mBattleResult.Add(1);
			}
		}

		if (currentMarchInfo != null && currentMarchInfo.mBattleResult != null)
		{
			// A result of 0 shows the win sprite; any other value shows the lose sprite. The
			// sprite number is the march id % 2 + 1, so it is 1 or 2.
			int result = currentMarchInfo.mBattleResult[0].Int;

			viewport.SetActive(false);
			mvPlayer.gameObject.SetActive(false);

			sprAnimation.gameObject.SetActive(true);

			UILabel lblResult = Common.FindChildObject(sprAnimation.gameObject, "lblResult").GetComponent<UILabel>();

			if (result == 0)
			{
				sprAnimation.spriteName = "win_" + (currentMarchInfo.mMarchID % 2 + 1);
				lblResult.text = Localization.Get("2579");
			}
			else
			{
				sprAnimation.spriteName = "lose_" + (currentMarchInfo.mMarchID % 2 + 1);
				lblResult.text = Localization.Get("2580");
			}
			
			TweenPosition tpos = sprAnimation.GetComponent<TweenPosition>();
			tpos.ResetToBeginning();
			tpos.PlayForward();
			
			yield return new WaitForSeconds(2.0f);

			// The info is re-fetched after the two-second display. If the march is gone it becomes
			// null, and Update then reports that no march is selected.
			currentMarchInfo = UIMgrMenu.Instance.GetMarchInfo(mMarchID);

			sprAnimation.gameObject.SetActive(false);
		}
	}

	public override void OnChangePanel()
	{
		base.OnChangePanel();
	}

	public void OnClose()
	{
	}

	public void OnClickTroops()
	{
		if (currentMarchInfo != null)
		{
			// The troops pop-up receives the march id as a string.
			UIMgrMenu.Instance.AddPopUp(Common.UI_ID.POPUP_TROOPS_INFO, "" + currentMarchInfo.mMarchID, "", null);
		}
	}

	public void OnClickAccel()
	{
		if (currentMarchInfo != null)
		{
			// Opens the item pop-up for a march target, passing the march's worker code.
			UIMgrMenu.Instance.AddPopUp(Common.UI_ID.ITEM_FOR_USE, "" + (int)Common.ITEM_TARGET.ITEM_TARGET_MARCH, "" + currentMarchInfo.mWorkerCode, null);
		}
	}

	public void OnClickMove()
	{
		if (currentMarchInfo != null)
		{
			// Centers the map on the march's target tile before leaving this screen.
			UIMgrEmpire.Instance.CenterTile(currentMarchInfo.mX2, currentMarchInfo.mY2);
			UIMgrMenu.Instance.OnClickBack();
		}
	}

	/// <summary>
	/// The code comes from the button name set in RefreshQuickSlot. The four barrack entries open
	/// the infantry, archery, cavalry and assassin barracks in that order, and shogun opens a UI
	/// panel rather than a building.
	/// </summary>
	void OnClickQuickSlot(GameObject go)
	{
		int code = int.Parse(go.name);

		QUICK_MENU menu = (QUICK_MENU)code;
		switch (menu)
		{			
			case QUICK_MENU.booster:
				{					
					UIMgrMenu.Instance.OnClickBuffList();
				}
				break;
			case QUICK_MENU.castle:
				{
					UIMgrMenu.Instance.OpenPanel(Common.BUILDING_CODE.CASTLE, null);
				}
				break;
			case QUICK_MENU.armory:
				{
					UIMgrMenu.Instance.OpenPanel(Common.BUILDING_CODE.ARMORY, null);
				}
				break;
			case QUICK_MENU.forge:
				{
					UIMgrMenu.Instance.OpenPanel(Common.BUILDING_CODE.WORKSHOP, null);
				}
				break;
			case QUICK_MENU.wall:
				{
					UIMgrMenu.Instance.OpenPanel(Common.BUILDING_CODE.WALL, null);
				}
				break;
			case QUICK_MENU.barrack_1:
				{
					UIMgrMenu.Instance.OpenPanel(Common.BUILDING_CODE.BARRACK_INFANTRY, null);
				}
				break;
			case QUICK_MENU.barrack_2:
				{
					UIMgrMenu.Instance.OpenPanel(Common.BUILDING_CODE.BARRACK_ARCHERY, null);
				}
				break;
			case QUICK_MENU.barrack_3:
				{
					UIMgrMenu.Instance.OpenPanel(Common.BUILDING_CODE.BARRACK_CAVALRY, null);
				}
				break;
			case QUICK_MENU.barrack_4:
				{
					UIMgrMenu.Instance.OpenPanel(Common.BUILDING_CODE.BARRACK_ASSASSIN, null);
				}
				break;
			case QUICK_MENU.academy:
				{
					UIMgrMenu.Instance.OpenPanel(Common.BUILDING_CODE.ACADEMY, null);
				}
				break;
			case QUICK_MENU.shogun:
				{
					UIMgrMenu.Instance.OpenPanel(Common.UI_ID.SHOGUN, 0, null, true);
				}
				break;
			case QUICK_MENU.treasure_house:
				{
					UIMgrMenu.Instance.OpenPanel(Common.BUILDING_CODE.TREASURE_HOUSE, null);
				}
				break;
		}		
	}

	/// <summary>
	/// OnClickBack is called before opening the castle panel; the armory, forge and wall handlers
	/// below follow the same order.
	/// </summary>
	public void OnClickCastle()
	{
		UIMgrMenu.Instance.OnClickBack();
		UIMgrMenu.Instance.OpenPanel(Common.UI_ID.CASTLE, 100, null, true);
	}

	public void OnClickArmory()
	{
		UIMgrMenu.Instance.OnClickBack();
		UIMgrMenu.Instance.ShowPanelArmory(110, Common.BUILDING_CODE.ARMORY, GameData.sGameData.GetBuildingLevel(Common.BUILDING_CODE.ARMORY));
	}

	public void OnClickForge()
	{
		UIMgrMenu.Instance.OnClickBack();
		UIMgrMenu.Instance.ShowPanelForge(106, Common.BUILDING_CODE.WORKSHOP, GameData.sGameData.GetBuildingLevel(Common.BUILDING_CODE.WORKSHOP));
	}

	public void OnClickWall()
	{
		UIMgrMenu.Instance.OnClickBack();
		UIMgrMenu.Instance.OpenPanel(Common.UI_ID.WALL, 112, null, true);
	}

	/// <summary>
	/// RefreshQuickSlot reads the preference key again, so an edited slot list appears on its next
	/// call.
	/// </summary>
	public void OnClickEditQuickSlot(GameObject go)
	{
		UIMgrMenu.Instance.AddPopUp(Common.UI_ID.POPUP_EDIT_QUICK_SOT, string.Empty, string.Empty, null);
	}
}
