/*
 * Coordinates popups as a stack of levels, each with its own current main panel, a queue of
 * waiting panel sets and a list of the panels opened there; level 0 means no popup. Play calls
 * open at the current level, while PlayPopup raises the level first, and a set waits in the queue
 * while its level already shows a panel. Every LateUpdate drops the current panel once it is
 * first-out or inactive, then opens the next queued set or lowers the level. A full-screen
 * collider panel sits above the current level while that level's panel animates.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIPopupPanelManager : MonoBehaviour
{
	private bool	m_isAwake				= false;
	private int		m_iCurrentLevel			= 0;		// 현재 팝업 레벨(depth 구별을 위해서)
	/// <summary>
	/// The three lists are indexed by level and grow together in Awake and LevelUp; they never
	/// shrink, so returning to a level reuses its entries.
	/// </summary>
	private List<UIPopupPanel>							m_currentPopup		= new List<UIPopupPanel>();	// 현재 팝업창
	private List<Queue<UIPopupPanelSet>>				m_listPopup			= new List<Queue<UIPopupPanelSet>>();
	private List<LinkedList<UIPopupPanel>>				m_listLevelPopups	= new List<LinkedList<UIPopupPanel>>();
	
	public int oneLevelDepth = 100;
	
	private UIPopupPanel m_inputDefence;		// 팝업창 재생중 입력차단
	
	#region PROPERTY
	public static int CurrentLevel
	{
		get
		{
			return Instance.m_iCurrentLevel;
		}
	}
	
	public static bool IsActiveInputDefence
	{
		get
		{
			return Instance.m_inputDefence.IsIn;
		}
	}
	
	// 팝업창이 모두 닫혔는가 체크
	public static bool IsProcessed
	{
		get { return Instance._IsProcessed; }
	}
	
	private bool _IsProcessed
	{
		// Popups count as done only at level 0, with nothing current and nothing queued.
		get { return (m_iCurrentLevel == 0 && CurrentPopupPanel == null && PopupQueue.Count == 0); }
	}
	
	// 현재 팝업창
	public static UIPopupPanel CurrentMainPopupPanel
	{
		get { return Instance.CurrentPopupPanel; }
	}
	
	private UIPopupPanel CurrentPopupPanel
	{
		get { return this.m_currentPopup[this.m_iCurrentLevel]; }
		set { this.m_currentPopup[this.m_iCurrentLevel] = value; }
	}
	
	private LinkedList<UIPopupPanel> CurrentLevelPopups
	{
		get { return this.m_listLevelPopups[this.m_iCurrentLevel]; }
	}
	
	private Queue<UIPopupPanelSet> PopupQueue
	{
		get { return this.m_listPopup[this.m_iCurrentLevel]; }
	}
	#endregion
	
	#region STATIC
	private static UIPopupPanelManager m_instance = null;
	private static UIPopupPanelManager Instance
	{
		get
		{
			if (m_instance == null)
			{
				// find와 취약한 new방식을 혼용해서 사용하는 이유는 instance를 id 참조하는 타이밍에 오브젝트를 참조했을 때 
				// Unity에서는 object 취급을 하지 않을 수 있기 때문(id값은 있으나..)
				m_instance = FindObjectOfType(typeof(UIPopupPanelManager)) as UIPopupPanelManager;
				
				if (m_instance == null)
				{
					GameObject obj	= new GameObject("_UIPopupPanelManager");
					m_instance = obj.AddComponent<UIPopupPanelManager>();
					// AddComponent already runs Awake on an active object, and the m_isAwake guard
					// then turns this explicit call into a no-op, so setup happens once.
					m_instance.Awake();
				}
			}
			
			return m_instance;
		}
	}
	#endregion
	
	void Awake()
	{
		if (this.m_isAwake)
		{
			return;
		}
		
		this.m_isAwake = true;
		
		// 입력방지 UI 생성.
		MakeInputDefence();
		
		// 비팝업 상태 체크를 위해 리스트 추가.
		this.m_currentPopup.Add(null);
		// Level 0 entries are added here so CurrentPopupPanel and the queue can be indexed before
		// any popup opens.
		this.m_listPopup.Add(new Queue<UIPopupPanelSet>());
		this.m_listLevelPopups.Add(new LinkedList<UIPopupPanel>());
	}
	
	void LateUpdate()
	{
		// check 1) 팝업창 레벨, 2) 일부 팝업창 닫기 딜레이시의 처리(back 함수 호출 경우).
		UpdateCurrentLevel();
	}
	
	
	// 현재 팝업 레벨 체크.
	private void UpdateCurrentLevel()
	{
		if (CurrentPopupPanel != null)
		{
			// IsFirstOut frees the level as soon as the first panel starts its out, without
			// waiting for its clip; an inactive panel frees it too.
			if (CurrentPopupPanel.IsFirstOut || !CurrentPopupPanel.gameObject.activeSelf)
			{
				CurrentPopupPanel = null;
			}
		}
		
		if (CurrentPopupPanel == null)
		{
			if (this.PopupQueue.Count > 0)
			{
				PopupPanelIn(PopupQueue.Dequeue());
			}
			else
			{
				// With no queued set the level drops, never below 0, and the remaining panels of
				// the new level receive Focus.
				LevelDown();
			}
		}
		
		// The defence panel sits one level above the current one, so its collider covers the
		// animating popup until the clip ends.
		if (!this.m_inputDefence.IsIn && CurrentPopupPanel != null && CurrentPopupPanel.IsInOrOutAnimationPlaying)
		{
			this.m_inputDefence.In(LevelToDepth(CurrentLevel + 1));
		}
		else if (this.m_inputDefence.IsIn && (CurrentPopupPanel == null || !CurrentPopupPanel.IsInOrOutAnimationPlaying))
		{
			this.m_inputDefence.Out();
		}
	}
	
	// 입력을 막는 패널 생성
	private void MakeInputDefence()
	{
		GameObject ipt	= new GameObject("__InputDefence");
		
		BoxCollider bc	= ipt.AddComponent<BoxCollider>();
		// A 2000 x 2000 collider with no visuals catches clicks; the panel has no Animation, so
		// its In and Out take effect without clips.
		bc.size			= new Vector3(2000f, 2000f, 1f);
		
		ipt.AddComponent<UIPanel>();
		
		this.m_inputDefence	= ipt.AddComponent<UIPopupPanel>();
	}
	
	// 열기 호출
	private void PlayPopup(UIPopupPanel popupPanel, UIPopupPanel[] subPanels, bool isLevelUp, bool hide_prevs)
	{
		if (popupPanel == null) return;
		
		if (isLevelUp) LevelUp();

		UIPopupPanelSet ps = new UIPopupPanelSet();
		ps.mainPanel	= popupPanel;
		ps.subPanels	= subPanels;
		ps.isBack		= false;
		ps.isHidePrev	= hide_prevs;
		
		// A set opens at once only when the level, possibly just raised, is idle; otherwise it
		// waits for UpdateCurrentLevel to dequeue it.
		if (CurrentPopupPanel == null && PopupQueue.Count == 0)
		{
			PopupPanelIn(ps);
		}
		else
		{
			PopupQueue.Enqueue(ps);
		}
	}

	/// <summary>
	/// Back sets never raise the level, and their clips play in reverse through BackIn.
	/// </summary>
	private void PlayBackPopup(UIPopupPanel popupPanel, UIPopupPanel[] subPanels)
	{
		UIPopupPanelSet ps	= new UIPopupPanelSet();
		ps.mainPanel	= popupPanel;
		ps.subPanels	= subPanels;
		ps.isBack		= true;
		
		if(CurrentPopupPanel == null && PopupQueue.Count == 0)
		{
			PopupPanelIn(ps);
		}
		else
		{
			PopupQueue.Enqueue(ps);
		}
	}
	
	// 팝업창 열기
	private void PopupPanelIn(UIPopupPanelSet panelSet)
	{
		CurrentPopupPanel	= panelSet.mainPanel;
		
		// Every panel recorded in lower levels is force-hidden; RestoreHide brings each back on a
		// later Focus or In.
		if (panelSet.isHidePrev)
		{
			// 이전 레벨 팝업들 일단 끄자.
			for (int i = 0, count = this.m_listLevelPopups.Count ; i < count ; ++i)
			{
				if (i >= this.m_iCurrentLevel)
					break;
				
				foreach (var p in this.m_listLevelPopups[i])
				{
					if (p != null)
					{
						p.SetForceHide();
					}
				}
			}
		}
		
		{
			// 메인 팝업창
			int depth = LevelToDepth(this.m_iCurrentLevel);
			PopupPanelIn(panelSet.mainPanel, depth, panelSet.isBack);
			if (panelSet.subPanels != null)
			{
				// 하위 팝업창 재귀 적용
				int subCount	= 0;
				foreach (var sub in panelSet.subPanels)
				{
					if (sub == null)
					{
						continue;
					}
					
					// Subpanels are numbered only among non-null entries, so null entries leave no
					// depth gaps.
					PopupPanelIn(sub, LevelToDepth(this.m_iCurrentLevel, true, subCount++), panelSet.isBack);
				}
			}
		}
	}
	
	// 팝업 내부 생성 적용
	private void PopupPanelIn(UIPopupPanel panel, int depth, bool isBack)
	{
		if (!CurrentLevelPopups.Contains(panel))
		{
			CurrentLevelPopups.AddLast(panel);
		}
		
		// A recycled panel is still open from the previous popup, so it is refocused and
		// re-depthed instead of replaying In, and clearing the flag makes its next opening normal.
		// Otherwise an already open panel is closed at once so that In starts fresh.
		if (panel.SetRecycle == false)
		{
			if (panel.IsIn)
			{
				panel.OutNow();
			}

			if (isBack)
			{
				panel.BackIn(depth);
			}
			else
			{
				panel.In(depth);
			}
		}
		else
		{
			panel.SetRecycle = false;
			
			panel.Focus();
			
			panel.RebuildDepth(depth);
		}
	}
	
	// 레벨업 체크
	private void LevelUp()
	{
		// The outgoing level loses focus before the index changes, because Focus works on
		// CurrentLevelPopups.
		int level = this.m_iCurrentLevel + 1;
		
		// 이전 레벨 입력 방지.
		Focus(false);
		
		this.m_iCurrentLevel	= level;
		
		if (this.m_currentPopup.Count <= this.m_iCurrentLevel)
		{
			this.m_currentPopup.Add(null);
			this.m_listPopup.Add(new Queue<UIPopupPanelSet>());
			this.m_listLevelPopups.Add(new LinkedList<UIPopupPanel>());
		}
	}
	
	// 레벨다운.
	private void LevelDown()
	{
		int level = Mathf.Max(0, this.m_iCurrentLevel - 1);
		
		this.m_iCurrentLevel = level;
		
		Focus(true);
	}
	
	private void Focus(bool isFocus)
	{
		// Null or inactive panels are collected and removed after the loop, because a LinkedList
		// cannot be modified while it is being enumerated.
		var removes = new List<UIPopupPanel>();
		foreach (var p in this.CurrentLevelPopups)
		{
			if (p == null || p.gameObject.activeSelf == false)
			{
				removes.Add(p);
			}
			else
			{
				if (isFocus)
				{
					p.Focus();
				}
				else
				{
					p.LostFocus();
				}
			}
		}
		
		foreach (var rm in removes)
		{
			this.CurrentLevelPopups.Remove(rm);
		}
	}
	
	// 모든 팝업창을 닫음
	private void CloseAllPopup()
	{
		// Queues are cleared first so no waiting set opens; every recorded panel is closed without
		// its clip and each level's list is emptied, then the level returns to 0.
		foreach (var r in this.m_listPopup)
		{
			r.Clear();
		}
		
		foreach (var level in this.m_listLevelPopups)
		{
			foreach (var p in level)
			{
				if (p != null)
				{
					p.OutNow();
				}
			}
			
			level.Clear();
		}
		
		this.m_iCurrentLevel = 0;
	}

	private void CloseCurrPopups(UIPopupPanel[] next_panels)
	{
		// Only the current level is affected; its list is not emptied, so panels closed here drop
		// out later when Focus finds them inactive.
		LinkedList<UIPopupPanel> panels	= this.CurrentLevelPopups;
		
		foreach (var p in panels)
		{
			if (p != null)
			{
				bool exist = false;
				
				if(next_panels != null)
				{
					
					for(int i = 0 ; i < next_panels.Length ; ++i)
					{
						if(next_panels[i] == p)
						{
							exist = true; break;
						}
					}
				}
				
				// 다음에도 열려야하는 창은 리스트에 그대로 두고 다시 재생시 불러오자.
				// 그러나 recycle 이기 때문에 In().. out() ... 이런 형태가 아닌 focus() 를 통해 renew 해준다.
				p.SetRecycle = exist;
				
				if (!exist)
				{
					p.Out();
				}
			}
		}
	}
	#region GENERIC
	// 레벨을 깊이로 변환
	private int LevelToDepth(int level, bool isSub = false, int subCount = 0)
	{
		// With oneLevelDepth 100, level 2 maps to 200 for the main panel; subpanels add 10 plus 10
		// per index, so the first is at 210 and the second at 220.
		return level * oneLevelDepth + ((isSub == true) ? (int)(oneLevelDepth * 0.1f) + (subCount * 10) : 0);
	}
	#endregion
	
	#region STATIC_INTERFACE
	public static void Play(UIPopupPanel popupPanel)
	{
		Instance.PlayPopup(popupPanel, null, false, false);
	}
	
	public static void Play(UIPopupPanel popupPanel, UIPopupPanel[] subPanels)
	{
		Instance.PlayPopup(popupPanel, subPanels, false, false);
	}

	public static void PlayBack(UIPopupPanel popupPanel)
	{
		Instance.PlayBackPopup(popupPanel, null);
	}

	public static void PlayBack(UIPopupPanel popupPanel, UIPopupPanel[] subPanels)
	{
		Instance.PlayBackPopup(popupPanel, subPanels);
	}

	public static void PlayPopup(UIPopupPanel popupPanel)
	{
		Instance.PlayPopup(popupPanel, null, true, false);
	}
	
	public static void PlayPopup(UIPopupPanel popupPanel, bool hide_prev)
	{
		Instance.PlayPopup(popupPanel, null, true, hide_prev);
	}

	public static void PlayPopup(UIPopupPanel popupPanel,  UIPopupPanel[] subPanels)
	{
		Instance.PlayPopup(popupPanel, subPanels, true, false);
	}

	public static void PlayPopup(UIPopupPanel popupPanel,  UIPopupPanel[] subPanels, bool hide_prev)
	{
		Instance.PlayPopup(popupPanel, subPanels, true, hide_prev);
	}

	public static void PlayAdd(UIPopupPanel popupPanel)
	{
		// 팝업 그룹에 추가하고 레벨 업은 안함. 프로세스된 리스트에 추가.
		if (popupPanel == null)
		{
			return;
		}

		// Skips the queue and opens at once; with only the main panel recorded, the count minus
		// one is 0, which gives the first subpanel depth.
		int depth = Instance.LevelToDepth(Instance.m_iCurrentLevel, true, Instance.CurrentLevelPopups.Count - 1);
		Instance.PopupPanelIn(popupPanel, depth, false);
	}
	
	// 비상용
	public static void CloseAll()
	{
		Instance.CloseAllPopup();
	}

	public static void CloseCurrLevel(UIPopupPanel[] next_panels)
	{
		Instance.CloseCurrPopups(next_panels);
	}

	public static int	OneLevelDepth
	{
		get	{	return Instance.oneLevelDepth;	}
	}
	#endregion
	
	#region CLASS
	/// <summary>
	/// One queued request: the main panel, its optional subpanels, whether to play backwards and
	/// whether lower levels are force-hidden.
	/// </summary>
	private class UIPopupPanelSet
	{
		public UIPopupPanel		mainPanel;
		public UIPopupPanel[]	subPanels;
		public bool				isBack;
		public bool				isHidePrev = false;
	}
	#endregion
}
