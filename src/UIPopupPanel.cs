/*
 * Runs one popup panel's open and close cycle. In activates the panel, restores its start
 * position, plays the in clip (or the out clip reversed for BackIn), sets NGUI panel depths and
 * raises eventIn. Out plays the out clip (or the in clip reversed), and a polling coroutine then
 * deactivates the panel once the clip stops. Losing focus can park the panel at hidePosition, and
 * SetForceHide parks it regardless; both share one saved position that RestoreHide puts back.
 * Subclasses react through the empty virtual On* hooks, and UIPopupPanelManager calls In, BackIn,
 * OutNow, Focus, LostFocus and RebuildDepth on it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIPopupPanel : MonoBehaviourObject
{
	#region EDITOR
	[SerializeField] private Animation animationObject = null;
	[SerializeField] private bool isAutomaticallyOut = false;
	[SerializeField] private bool isLostFocusHide = false;
	
	[SerializeField] private string inAnimationName = string.Empty;
	[SerializeField] private string outAnimationName = string.Empty;
	
	[SerializeField] protected Vector3 hidePosition = new Vector3(-100000f, 0f, 0f);
	
	public System.Action eventIn = null;
	public System.Action eventOut = null;
	public System.Action eventStopPanel = null;
	
	/// <summary>
	/// Coroutines are started by these names so that StopCoroutine with the same string can cancel
	/// them; Unity's string-based StopCoroutine only stops coroutines started through the string
	/// overload.
	/// </summary>
	private const string waitAnimationAndOutCoroutine = "WaitAnimationAndOut";
	private const string waitAnimationAndStopCoroutine = "WaitAnimationAndStop";
	
	#endregion

	private bool m_isInit = false;
	/// <summary>
	/// Counts In calls; OnIn gets true only while this is still zero, that is, on the first
	/// opening.
	/// </summary>
	private int m_inCount = 0;
	
	protected bool m_isIn = false;
	private bool m_isFirstOut = false;
	private bool m_isOut = false;
	
	private bool m_isAnimationCheck = false;
	private bool m_isFocus = false;
	private bool m_isHide = false;
	
	private ActiveAnimation m_currentAnimation = null;	// 현재 재생중인 애니메이션
	
	protected bool m_bIsRecycle = false;
	private bool m_isAppliedHide = false;			// 강제로 숨겼는지 여부.

	/// <summary>
	/// Position saved by Hide or SetForceHide so that RestoreHide can move the panel back; both
	/// kinds of hide share it.
	/// </summary>
	private Vector3 m_lastHidePosition = Vector3.zero;
	public bool IsHide
	{
		get
		{
			return m_isAppliedHide || m_isHide;
		}
	}

	/// <summary>
	/// Local position captured on the first Init; every In snaps the panel back to it, which undoes
	/// any earlier hide offset.
	/// </summary>
	private Vector3 m_initPosition = Vector3.zero;
	
	void OnDisable()
	{
		StopCoroutine(waitAnimationAndOutCoroutine);
		StopCoroutine(waitAnimationAndStopCoroutine);
	}
	
	void OnDestroy()
	{
		this.dicDepth.Clear();
		
		ReleaseHandler();
	}
	
	// 입장
	public void In()
	{
		In(0, false);
	}
	
	// 입장(Depth 재설정)
	public void In(int depth)
	{
		this.In(depth, false);
	}

	public void BackIn(int depth)
	{
		this.In(depth, true);
	}

	/// <summary>
	/// Init runs before StartPanel, so the first In records the authored position and depths before
	/// anything is moved or shown. The auto-out coroutine starts last so it polls the clip that was
	/// just started.
	/// </summary>
	private void In(int depth, bool isBackIn)
	{
		Init();
		StartPanel();

		if (isBackIn)
		{
			PlayAnimationReverse(this.outAnimationName);
		}
		else
		{
			PlayAnimation(this.inAnimationName);
		}

		OnIn(this.m_inCount == 0);

		this.m_isIn = true;
		this.m_isOut = false;
		this.m_isFirstOut = false;
		this.m_isFocus = true;

		RebuildDepth(depth);

		this.m_inCount++;

		if (this.eventIn != null) this.eventIn();

		if (this.isAutomaticallyOut)
		{
			StartCoroutine(waitAnimationAndOutCoroutine);
		}
	}

	public void Out()
	{
		Out(false, false, false);
	}
	
	public void Out(bool isFirstOut)
	{
		Out(isFirstOut, false, false);
	}

	public void		BackOut()
	{
		this.Out(false, true, false);
	}

	public void BackOut(bool isFirstOut)
	{
		this.Out(isFirstOut, true, false);
	}

	public void OutNow()
	{
		Out(false, false, true);
	}
	
	// first_out: 다중으로 pop.each() 를 호출했을때, 가장 최초로 호출된 팝업 패널이 out 되면 이 값이 True 이다. (OutALL() 을 호출하여 모두가 out 되도록 처리해야 한다.)
	private void Out(bool isFirstOut, bool isBackOut, bool isOutNow)
	{
		// The flags change even when the object is inactive, so an inactive panel still reports
		// out; only an active panel runs the hook, the animation and the stop step.
		this.m_isIn	  = false;
		this.m_isOut  = true;
		
		if (!this.gameObject.activeSelf)
		{
			return;
		}
		
		this.m_isFirstOut	  = isFirstOut;
		
		OnOut();
		ReleaseHandler();
		
		// OutNow skips the clip and deactivates at once without raising eventOut; otherwise
		// WaitAnimationAndStop calls StopPanel once the clip ends.
		if (isOutNow)
		{
			this.StopPanel();
		}
		else
		{
			if(isBackOut)
			{
				PlayAnimationReverse(this.inAnimationName);
			}
			else
			{
				PlayAnimation(this.outAnimationName);
			}
			
			if (this.eventOut != null) this.eventOut();
			
			StartCoroutine(waitAnimationAndStopCoroutine);
		}
	}
	
	public void Focus()
	{
		RestoreHide();
		
		OnFocus();
		
		this.m_isFocus = true;
	}
	
	public void LostFocus()
	{
		Hide();
		
		OnLostFocus();
		
		this.m_isFocus = false;
	}

	private void Init()
	{
		if (this.m_isInit)
		{
			return;
		}

		// A panel not under any UIRoot is moved under the first UIRoot on its own layer, keeping
		// its local transform; with no match it stays where it is.
		UIRoot uiRoot = this.GetComponentInParent<UIRoot>();
		if (uiRoot == null && UIRoot.list.Count > 0)
		{
			foreach (UIRoot root in UIRoot.list)
			{
				if (root.gameObject.layer == this.gameObject.layer)
				{
					Utility.SetParentSaveChildLocalTransform(root.transform, this.transform);
					break;
				}
			}
		}

		this.m_isIn	= true;
		this.m_isInit = true;
		this.m_initPosition = this.transform.localPosition;

		// Records each child UIPanel's authored depth once, inactive ones included; BuildDepth
		// derives new depths from these saved values, so repeated rebuilds do not accumulate.
		UIPanel[] panels = this.transform.GetComponentsInChildren<UIPanel>(true);
		for (int i = 0, panelCount = panels.Length; i < panelCount; ++i)
		{
			if (!this.dicDepth.ContainsKey(panels[i]))
			{
				this.dicDepth.Add(panels[i], panels[i].depth);
			}
		}
	}
	
	// 갱신(Depth 재설정)
	public void RebuildDepth(int depth)
	{
		// Depth 0 keeps the authored depths, so panels placed at level 0 with no offset are left
		// untouched.
		if (0 == depth)
		{
			return;
		}

		this.BuildDepth(this.transform, depth);
	}
	
	Dictionary<UIPanel, int> dicDepth = new Dictionary<UIPanel, int>();
	
	/// <summary>
	/// The level part of a saved depth is dropped and the new base is added: with OneLevelDepth
	/// 100, a saved depth of 205 and a base of 300 give 5 + 300 = 305.
	/// </summary>
	private void BuildDepth(Transform trans, int depth)
	{
		foreach (var n in this.dicDepth)
		{
			n.Key.depth	= n.Value % UIPopupPanelManager.OneLevelDepth + depth;
		}
	}
	
	// 실제 열기 로직 함수들
	private void StartPanel()
	{
		// Cancelling the pending stop first keeps a re-opened panel from being deactivated when
		// its previous out clip finishes.
		StopCoroutine(waitAnimationAndStopCoroutine);
		
		this.SetActive(true);
		
		if (this.m_isHide)
		{
			RestoreHide();
		}

		this.transform.localPosition = this.m_initPosition;
	}
	
	// 열었던 패널을 완전히 숨기기
	private void StopPanel()
	{
		this.m_isOut		= false;
		this.m_isFirstOut	= false;
		
		RestoreHide();
		
		// Only textures on active children are found here; each non-null mainTexture is cleared
		// before the panel is deactivated.
		UITexture[] uiTextures = this.GetComponentsInChildren<UITexture>();
		if(uiTextures.Length > 0)
		{
			for(int i = 0, count = uiTextures.Length ; i < count ; ++i)
			{
				if(uiTextures[i].mainTexture == null)
					continue;
				
				uiTextures[i].mainTexture = null;
			}
		}

		OnStopPanel();

		this.SetActive(false);

		if (this.eventStopPanel != null) this.eventStopPanel();
	}
	
	// 애니메이션 관련 함수들
	private void PlayAnimation(string animationName)
	{
		Animation anim = this.AnimationObject;
		if (anim != null && !string.IsNullOrEmpty(animationName))
		{
			// A clip that is still running is reset before a new forward clip replaces it.
			if (this.m_currentAnimation != null)
			{
				this.m_currentAnimation.Reset();
			}

			this.m_currentAnimation				= ActiveAnimation.Play(anim, animationName, AnimationOrTween.Direction.Forward);
			this.m_currentAnimation.eventReceiver	= gameObject;
			// ActiveAnimation sends this method name to the panel's GameObject when the clip ends,
			// which reaches OnAniFinish.
			this.m_currentAnimation.callWhenFinished	= "OnAniFinish";
		}
		else
		{
			// A null current clip makes both wait coroutines and IsInOrOutAnimationPlaying treat
			// the panel as not animating.
			this.m_currentAnimation = null;
		}
	}
	
	private void PlayAnimationReverse(string animationName)
	{
		Animation anim = this.AnimationObject;
		if (anim != null && !string.IsNullOrEmpty(animationName))
		{
			this.m_currentAnimation	= ActiveAnimation.Play(anim, animationName, AnimationOrTween.Direction.Reverse);
			this.m_currentAnimation.eventReceiver	= gameObject;
			this.m_currentAnimation.callWhenFinished	= "OnAniFinish";
		}
		else
		{
			this.m_currentAnimation = null;
		}
	}
	
	/// <summary>
	/// Looks up the Animation component at most once when none was assigned in the editor; the flag
	/// stops later property reads from calling GetComponent again, even if nothing was found.
	/// </summary>
	private void AnimationCheck()
	{
		if (this.m_isAnimationCheck)
			return;
		
		// 잦은 getComponet은 성능을 저하시는 요소이니.
		if (this.animationObject == null)
		{
			this.animationObject = this.gameObject.GetComponent<Animation>();
		}
		
		this.m_isAnimationCheck = true;
	}
	
	// 패널스위치 Hide가 가능한 패널의 경우..
	private void Hide()
	{
		// Only panels set to hide on lost focus move, and only once; a second move would overwrite
		// the saved position with hidePosition.
		if (!this.m_isHide && this.isLostFocusHide)
		{
			this.m_lastHidePosition	= this.transform.localPosition;
			this.transform.localPosition	= this.hidePosition;
			this.m_isHide = true;
		}
	}
	
	// Hide했던 상태를 해제함
	private void RestoreHide()
	{
		// Either hide flag moves the panel back to the same saved position. When one did, anchors
		// are re-enabled and child panels re-anchor at the restored position. The saved position
		// is zeroed in every case.
		bool isApplied = false;
		
		if (this.m_isHide && this.isLostFocusHide)
		{
			this.transform.localPosition	= this.m_lastHidePosition;
			this.m_isHide = false;
			isApplied = true;
		}
		
		if (this.m_isAppliedHide)
		{
			this.transform.localPosition	= this.m_lastHidePosition;
			this.m_isAppliedHide = false;
			isApplied = true;
		}
		
		if (isApplied)
		{
			UIAnchor[] anchors = this.gameObject.GetComponentsInChildren<UIAnchor>();
			
			for (int i = 0, anchorCount = anchors.Length; i < anchorCount; ++i)
			{
				anchors[i].enabled = true;
			}
			
			UIPanel[] panels = this.gameObject.GetComponentsInChildren<UIPanel>();
			for (int i = 0, panelCount = panels.Length; i < panelCount; ++i)
			{
				panels[i].UpdateAnchors();
			}
		}
		
		this.m_lastHidePosition	= Vector3.zero;
	}
	
	// 강제로 숨김
	public void SetForceHide()
	{
		// Each kind of hide is applied only once, and a panel already hidden on lost focus keeps
		// its saved position, so the saved position is never overwritten with the hide position.
		if (!this.m_isAppliedHide)
		{
			if (!this.m_isHide)
				this.m_lastHidePosition	= this.transform.localPosition;
			this.transform.localPosition = this.hidePosition;
			OnForceHide();
			this.m_isAppliedHide = true;
		}
	}
	
	private void OnAniFinish()
	{
		// m_isOut is set by Out and cleared by StopPanel, so the hook receives true for clips
		// played while the panel is open.
		OnAniEnd(!this.m_isOut);
	}
	
	private IEnumerator WaitAnimationAndStop()
	{
		while (true)
		{
			// The check runs before the first yield, so with no clip the panel stops during the
			// StartCoroutine call itself; otherwise it polls once per frame.
			if (this.m_currentAnimation == null || (this.m_currentAnimation != null && !this.m_currentAnimation.isPlaying))
			{
				StopPanel();
				break;
			}
			
			yield return 0.0f;
		}
	}
	
	private IEnumerator WaitAnimationAndOut()
	{
		while (true)
		{
			if (this.m_currentAnimation == null || (this.m_currentAnimation != null && !this.m_currentAnimation.isPlaying))
			{
				// Auto-out plays the normal out clip, after which WaitAnimationAndStop takes over.
				Out();
				break;
			}
			
			yield return 0.0f;
		}
	}
	
	/// <summary>
	/// 제거 될 때 동적으로 생성된 핸들러를 제거 시켜 줌
	/// </summary>
	protected void ReleaseHandler()
	{
	}
	
	// 열기 호출 이벤트
	// isFirstCall: 최초로 호출된 '열기 호출' 이벤트인지 여부
	protected virtual void OnIn(bool isFirstCall)
	{
		
	}
	
	// 닫기 호출
	protected virtual void OnOut()
	{
		
	}
	
	// 포커스 발생
	protected virtual void OnFocus()
	{
		
	}

	// 포커스 잃기
	protected virtual void OnLostFocus()
	{
		
	}

	// 패널이 취소 됨
	protected virtual void OnStopPanel()
	{
		
	}

	// 애니메이션 종료 이벤트
	// isInAni: 열기 애니메이션인지 여부
	protected virtual void OnAniEnd(bool isInAni)
	{
		
	}

	// 강제로 숨기기 이벤트
	protected virtual void OnForceHide()
	{
		
	}
	
	#region PROPERTY
	// 현재 열려 있는지 여부
	public bool IsIn
	{
		get
		{
			// Needs both the active object and the in flag: a panel in the middle of its out clip
			// is still active but no longer in.
			return this.gameObject.activeSelf && this.m_isIn;
		}
	}
	
	public bool IsFirstOut
	{
		get
		{
			return this.m_isFirstOut;
		}
	}
	
	// In/Out 애니메이션이 재생 중인지 여부
	public bool IsInOrOutAnimationPlaying
	{
		get
		{
			return (this.m_currentAnimation != null && this.m_currentAnimation.isPlaying);
		}
	}
	
	// 애니메이션이 없는 상태 여부
	public bool IsStopAnimation
	{
		get
		{
			// False from Out until StopPanel clears m_isOut, even when no clip plays.
			return this.gameObject.activeSelf && !this.IsInOrOutAnimationPlaying && !this.m_isOut;
		}
	}
	
	// 포커스 여부
	public bool IsFocus
	{
		get
		{
			return this.m_isFocus;
		}
	}
	
	// 애니메이션 지연 로드
	public Animation AnimationObject
	{
		get
		{
			AnimationCheck();
			return this.animationObject;
		}
	}
	
	public bool SetRecycle
	{
		// The manager sets this for panels kept open into the next popup; it then refocuses them
		// instead of re-opening them, and clears the flag.
		get { return m_bIsRecycle; }
		set { m_bIsRecycle = value; }
	}

	#endregion
}
