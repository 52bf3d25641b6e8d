// Stand-in for NGUI, the UI library on top of the Unity engine, with this game's additions to it: widgets hold their state, nothing is drawn or laid out.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

// Delegates: a method of a component by name (with parameters), or a plain callback.
[System.Serializable]
public class EventDelegate
{
	public delegate void Callback();

	[System.Serializable]
	public class Parameter
	{
		public UnityEngine.Object obj;
		object mValue;
		public object value { get { return mValue ?? obj; } set { mValue = value; } }
	}

	public MonoBehaviour target;
	public string methodName;
	// Stand-in only: a view's delegate may name, in place of a target, the type of a live component outside the view
	// (the menu, the title scene's manager); it is looked up when the delegate runs.
	public string targetType;
	Parameter[] mParameters;
	Callback mCallback;

	public EventDelegate() { }
	public EventDelegate(Callback call) { mCallback = call; }
	public EventDelegate(MonoBehaviour target, string methodName)
	{
		this.target = target;
		this.methodName = methodName;
		MethodInfo m = Method(target);
		mParameters = new Parameter[m != null ? m.GetParameters().Length : 0];
		for (int i = 0; i < mParameters.Length; i++) mParameters[i] = new Parameter();
	}

	public Parameter[] parameters { get { return mParameters; } set { mParameters = value; } }

	// The component the delegate calls: its target, or the live component of its targetType.
	public MonoBehaviour Target
	{
		get
		{
			if ((object)target != null || targetType == null) return target;
			System.Type t = Prefabs.FindType(targetType);
			return t == null ? null : Object.FindObjectOfType(t) as MonoBehaviour;
		}
	}

	// The game's addition: binds a method by name, public or not; the GameObject goes to a method that takes one.
	public void SetEx(MonoBehaviour target, string methodName, GameObject param)
	{
		this.target = target;
		this.methodName = methodName;
		mCallback = null;
		mParameters = new Parameter[] { new Parameter { obj = param } };
	}

	// The method of that name; of several (overloads), the first that takes the parameters given.
	MethodInfo Method(MonoBehaviour target)
	{
		if ((object)target == null || string.IsNullOrEmpty(methodName)) return null;
		MethodInfo first = null;
		for (System.Type t = target.GetType(); t != null; t = t.BaseType)
			foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if (m.Name == methodName)
				{
					if (Takes(m.GetParameters())) return m;
					first = first ?? m;
				}
		return first;
	}

	bool Takes(ParameterInfo[] ps)
	{
		int n = mParameters != null ? mParameters.Length : 0;
		if (ps.Length < n) return false;
		for (int i = 0; i < n; i++)
		{
			object v = mParameters[i].value;
			System.Type pt = ps[i].ParameterType;
			if (v != null && !pt.IsInstanceOfType(v) && !(pt.IsEnum ? !(v is string s) || System.Enum.IsDefined(pt, s) : pt.IsPrimitive && !(v is string))) return false;
		}
		return true;
	}

	public bool Execute()
	{
		if (mCallback != null) { mCallback(); return true; }
		MonoBehaviour target = Target;
		if (target == null) return false;
		MethodInfo m = Method(target);
		if (m == null) { Debug.LogError("Could not find method '" + methodName + "' on " + target.GetType()); return false; }
		ParameterInfo[] ps = m.GetParameters();
		object[] args = new object[ps.Length];
		for (int i = 0; i < ps.Length; i++)
		{
			object a = mParameters != null && i < mParameters.Length ? mParameters[i].value : ps[i].HasDefaultValue ? ps[i].DefaultValue : null;
			System.Type pt = ps[i].ParameterType;
			// A value a view gives (a number or a name) is taken as the parameter's type, an enum by its name.
			if (a != null && !pt.IsInstanceOfType(a))
				a = pt.IsEnum ? (a is string s ? System.Enum.Parse(pt, s) : System.Enum.ToObject(pt, a)) : System.Convert.ChangeType(a, pt, System.Globalization.CultureInfo.InvariantCulture);
			args[i] = a == null && pt.IsValueType ? System.Activator.CreateInstance(pt) : a;
		}
		m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
		return true;
	}

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (EventDelegate d in list.ToArray())
			if (d != null) d.Execute();
	}

	// As NGUI: a delegate equal to one already in the list is not added twice.
	public static EventDelegate Add(List<EventDelegate> list, EventDelegate ev)
	{
		foreach (EventDelegate d in list)
			if (d != null && d.Equals(ev)) return d;
		list.Add(ev);
		return ev;
	}

	public override bool Equals(object obj)
	{
		EventDelegate d = obj as EventDelegate;
		if (d == null) return false;
		if (mCallback != null || d.mCallback != null) return mCallback == d.mCallback;
		return ReferenceEquals(target, d.target) && targetType == d.targetType && methodName == d.methodName;
	}
	public override int GetHashCode() { return methodName != null ? methodName.GetHashCode() : 0; }
}

public static class Localization
{
	static string mLanguage;
	public static string language { get { return string.IsNullOrEmpty(mLanguage) ? "English" : mLanguage; } set { mLanguage = value; } }
	// No localization texts are written: a key stands for its own text.
	public static string Get(string key) { return key; }
}

public static class NGUITools
{
	// Children leave the parent at once; the objects go at the end of the frame.
	public static void DestroyChildren(Transform t)
	{
		while (t.childCount != 0)
		{
			Transform child = t.GetChild(0);
			child.SetParent(null);
			UnityEngine.Object.Destroy(child.gameObject);
		}
	}

	public static T FindInParents<T>(Transform trans) where T : Component
	{
		for (; trans != null; trans = trans.parent)
		{
			T comp = trans.GetComponent<T>();
			if (comp != null) return comp;
		}
		return null;
	}
}

// Rectangles and widgets: anchors, size, colour and depth are held.
public abstract class UIRect : MonoBehaviour
{
	public enum AnchorUpdate { OnEnable, OnUpdate }

	[System.Serializable]
	public class AnchorPoint
	{
		public Transform target;
		public float relative;
		public int absolute;
		public AnchorPoint(float relative) { this.relative = relative; }
		public void Set(float relative, float absolute) { this.relative = relative; this.absolute = Mathf.FloorToInt(absolute + 0.5f); }
	}

	public AnchorPoint leftAnchor = new AnchorPoint(0f), rightAnchor = new AnchorPoint(1f), bottomAnchor = new AnchorPoint(0f), topAnchor = new AnchorPoint(1f);
	public AnchorUpdate updateAnchors = AnchorUpdate.OnUpdate;

	// Nothing is laid out, so there is nothing to update.
	public void UpdateAnchors() { }
}

public class UIWidget : UIRect
{
	public Color color = Color.white;
	public int width = 100, height = 100, depth;

	public void SetAnchor(GameObject go)
	{
		Transform t = go != null ? go.transform : null;
		leftAnchor.target = rightAnchor.target = bottomAnchor.target = topAnchor.target = t;
		leftAnchor.Set(0f, 0f);
		rightAnchor.Set(1f, 0f);
		bottomAnchor.Set(0f, 0f);
		topAnchor.Set(1f, 0f);
	}
}

public class UILabel : UIWidget
{
	public string text = "";
	public int fontSize = 16;
	// Estimated as half the font size per character, as no font is rendered.
	public Vector2 printedSize { get { return new Vector2((text ?? "").Length * fontSize * 0.5f, fontSize); } }
}

public class UIAtlas : MonoBehaviour { }

public class UISprite : UIWidget
{
	public UIAtlas atlas;
	public string spriteName;
}

// The game's NGUI names its sprite field "sprite" (stock: sprite2D).
public class UI2DSprite : UIWidget
{
	public Sprite sprite;
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
}

public class UIPanel : UIRect
{
	public int depth;
	public Vector2 clipOffset;
	public Vector4 baseClipRegion = new Vector4(0f, 0f, 640f, 1136f);
	public Vector2 GetViewSize() { return new Vector2(baseClipRegion.z, baseClipRegion.w); }
}

public class UIRoot : MonoBehaviour
{
	public static List<UIRoot> list = new List<UIRoot>();
	void OnEnable() { list.Add(this); }
	void OnDisable() { list.Remove(this); }
}

public class UIAnchor : MonoBehaviour { }

public class UIViewport : MonoBehaviour
{
	public Camera sourceCamera;
	public float fullSize = 1f;
}

// Buttons: a person's click is the "OnClick" message; an enabled button then runs its onClick delegates.
public class UIButtonColor : MonoBehaviour
{
	public enum State { Normal, Disabled = 3 }
	protected State mState = State.Normal;
	public virtual void SetState(State state, bool instant) { mState = state; }
}

public class UIButton : UIButtonColor
{
	public List<EventDelegate> onClick = new List<EventDelegate>();
	string mNormalSprite;

	public string normalSprite
	{
		get { return mNormalSprite; }
		set { mNormalSprite = value; if (mState == State.Normal) SetSprite(value); }
	}

	// No collider counts as clickable: the views carry no colliders unless the code needs one.
	public bool isEnabled
	{
		get { if (!enabled) return false; Collider c = GetComponent<Collider>(); return c == null || c.enabled; }
		set
		{
			if (isEnabled == value) return;
			Collider c = GetComponent<Collider>();
			if (c != null) c.enabled = value; else enabled = value;
			SetState(value ? State.Normal : State.Disabled, false);
		}
	}

	public override void SetState(State state, bool instant)
	{
		base.SetState(state, instant);
		if (state == State.Normal && !string.IsNullOrEmpty(mNormalSprite)) SetSprite(mNormalSprite);
	}

	void SetSprite(string name)
	{
		UISprite sprite = GetComponent<UISprite>();
		if (sprite != null && !string.IsNullOrEmpty(name)) sprite.spriteName = name;
	}

	public void OnClick()
	{
		if (isEnabled) EventDelegate.Execute(onClick);
	}
}

// A checkbox: a tap turns it on or off, as NGUI's does.
public class UIToggle : MonoBehaviour
{
	public bool value;

	void OnClick() { value = !value; }
}

// A bar or slider: a new value runs onChange, with current the bar while it runs.
public class UIProgressBar : MonoBehaviour
{
	public static UIProgressBar current;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	float mValue = 1f;

	public float value
	{
		get { return mValue; }
		set
		{
			value = Mathf.Clamp01(value);
			if (mValue == value) return;
			mValue = value;
			UIProgressBar last = current;
			current = this;
			try { EventDelegate.Execute(onChange); }
			finally { current = last; }
		}
	}
}

public class UISlider : UIProgressBar { }

// Text input: setting value (to a new text) runs onChange, Submit() runs onSubmit; current is the input while they run.
public class UIInput : MonoBehaviour
{
	public static UIInput current;
	public UILabel label;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	public List<EventDelegate> onSubmit = new List<EventDelegate>();
	string mValue = "", mDefaultText = "";

	public string value
	{
		get { return mValue; }
		set
		{
			value = value ?? "";
			if (mValue == value) return;
			mValue = value;
			UpdateLabel();
			Run(onChange);
		}
	}

	// Shown by the label while the value is empty.
	public string defaultText { get { return mDefaultText; } set { mDefaultText = value ?? ""; UpdateLabel(); } }

	public void Submit() { Run(onSubmit); }

	void Run(List<EventDelegate> list)
	{
		UIInput last = current;
		current = this;
		try { EventDelegate.Execute(list); }
		finally { current = last; }
	}

	void UpdateLabel()
	{
		if (label == null) label = GetComponentInChildren<UILabel>(true);
		if (label != null) label.text = mValue.Length == 0 ? mDefaultText : mValue;
	}
}

public class UILocalize : MonoBehaviour
{
	public string key;
	bool mStarted;

	void OnEnable() { if (mStarted) OnLocalize(); }
	void Start() { mStarted = true; OnLocalize(); }

	// The game's addition: sets the key and writes its text to the label at once.
	public void SetKey(string key)
	{
		this.key = key;
		OnLocalize();
	}

	void OnLocalize()
	{
		UILabel label = GetComponent<UILabel>();
		if (label == null) return;
		if (string.IsNullOrEmpty(key)) key = label.text;
		if (!string.IsNullOrEmpty(key)) label.text = Localization.Get(key);
	}
}

// Layout: Reposition puts the children in order (by name when sorting is set; otherwise the sibling order is the order).
public class UIGrid : MonoBehaviour
{
	public enum Sorting { None }
	public Sorting sorting = Sorting.None;
	bool mReposition;

	// As NGUI: the grid lays out at Start and whenever it is enabled again (or asked to), then switches itself off.
	public bool repositionNow { get { return mReposition; } set { if (value) { mReposition = true; enabled = true; } } }
	void Start() { Reposition(); enabled = false; }
	void Update() { Reposition(); enabled = false; }

	public List<Transform> GetChildList() { return ChildList(transform, false, sorting != Sorting.None); }

	public bool RemoveChild(Transform t)
	{
		List<Transform> list = GetChildList();
		if (!list.Remove(t)) return false;
		Order(transform, list);
		return true;
	}

	public void Reposition()
	{
		mReposition = false;
		Order(transform, GetChildList());
	}

	internal static List<Transform> ChildList(Transform parent, bool hideInactive, bool byName)
	{
		List<Transform> list = new List<Transform>();
		foreach (Transform t in parent)
			if (!hideInactive || t.gameObject.activeSelf) list.Add(t);
		if (byName) list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		return list;
	}

	// The listed children take, in list order, the sibling places the listed children hold.
	internal static void Order(Transform parent, List<Transform> list)
	{
		List<Transform> all = new List<Transform>();
		foreach (Transform t in parent) all.Add(t);
		int k = 0;
		for (int i = 0; i < all.Count; i++)
			if (list.Contains(all[i])) all[i] = list[k++];
		for (int i = 0; i < all.Count; i++) all[i].SetSiblingIndex(i);
	}
}

public class UITable : MonoBehaviour
{
	public UIGrid.Sorting sorting = UIGrid.Sorting.None;
	bool mReposition;

	public bool repositionNow { get { return mReposition; } set { if (value) { mReposition = true; enabled = true; } } }
	void Start() { Reposition(); enabled = false; }
	void LateUpdate() { if (mReposition) Reposition(); enabled = false; }

	// The game's addition: the panel the table lies in.
	public UIPanel Panel { get { return NGUITools.FindInParents<UIPanel>(transform); } }

	public List<Transform> GetChildList() { return UIGrid.ChildList(transform, true, sorting != UIGrid.Sorting.None); }

	public void Reposition()
	{
		mReposition = false;
		UIGrid.Order(transform, GetChildList());
	}
}

// Scrolling: nothing is dragged and content is not measured; the game's reset switches are held.
public class UIScrollView : MonoBehaviour
{
	public enum Movement { Horizontal, Vertical }
	public delegate void OnDragNotification();

	public Movement movement = Movement.Horizontal;
	public OnDragNotification onDragStarted, onStoppedMoving;
	public bool OnEnableResetPosition = true, afterOnEnableResetPosition, alwaysResetPosition, disableDragIfFits;

	public bool isDragging { get { return false; } }

	public void ResetPosition() { }

	public void MoveRelative(Vector3 relative)
	{
		transform.localPosition += relative;
		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null) panel.clipOffset -= new Vector2(relative.x, relative.y);
	}
}

public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;
}

public class SpringPanel : MonoBehaviour
{
	public float strength = 10f;

	// The panel arrives at once.
	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.strength = strength;
		Vector3 d = pos - go.transform.localPosition;
		go.transform.localPosition = pos;
		UIPanel panel = go.GetComponent<UIPanel>();
		if (panel != null) panel.clipOffset -= new Vector2(d.x, d.y);
		return sp;
	}
}

// Centering: the first child is centred at Start; Arrow steps to the previous or next child.
public class UICenterOnChild : MonoBehaviour
{
	public delegate void OnCenterCallback(GameObject centeredObject);

	public float springStrength = 8f;
	public OnCenterCallback onCenter;
	GameObject mCenteredObject;

	public GameObject centeredObject { get { return mCenteredObject; } }

	void Start() { Recenter(); }

	List<Transform> Children()
	{
		UIGrid grid = GetComponent<UIGrid>();
		List<Transform> list = grid != null ? grid.GetChildList() : UIGrid.ChildList(transform, false, false);
		list.RemoveAll(t => !t.gameObject.activeSelf);
		return list;
	}

	void Recenter()
	{
		List<Transform> list = Children();
		if (mCenteredObject != null && list.Contains(mCenteredObject.transform)) CenterOn(mCenteredObject.transform, true);
		else if (list.Count > 0) CenterOn(list[0], true);
	}

	// The game's addition: the flag says whether to jump there at once (nothing moves here either way).
	public void CenterOn(Transform target, bool immediate)
	{
		mCenteredObject = target.gameObject;
		if (onCenter != null) onCenter(mCenteredObject);
	}

	// The game's addition: one step to the previous (-1) or next (+1) child, stopping at the ends.
	public void Arrow(int dir)
	{
		List<Transform> list = Children();
		if (list.Count == 0) return;
		int i = mCenteredObject != null ? list.IndexOf(mCenteredObject.transform) : -1;
		CenterOn(list[Mathf.Clamp(Mathf.Max(i, 0) + dir, 0, list.Count - 1)], false);
	}
}

// The game's addition to NGUI's UICenterOnClick.
public class UICenterOnClick : MonoBehaviour
{
	public bool myPower;

	// Centres the parent UICenterOnChild on this object, as a click does.
	public void PublicOnClick()
	{
		UICenterOnChild center = NGUITools.FindInParents<UICenterOnChild>(transform);
		if (center != null && center.enabled) center.CenterOn(transform, false);
	}
}

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public delegate void VectorDelegate(GameObject go, Vector2 delta);

	public VectorDelegate onDrag;
	public VoidDelegate onDragEnd;

	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		if (listener == null) listener = go.AddComponent<UIEventListener>();
		return listener;
	}
}

// Tween: nothing animates, so a tween is at its start after ResetToBeginning and at its end after PlayForward.
public class TweenPosition : MonoBehaviour
{
	public Vector3 from, to;
	public void ResetToBeginning() { transform.localPosition = from; }
	public void PlayForward() { transform.localPosition = to; }
}

namespace AnimationOrTween
{
	public enum Direction { Reverse = -1, Forward = 1 }
}

// Plays a clip of an Animation; it ends on the next frame, then calls eventReceiver's callWhenFinished.
public class ActiveAnimation : MonoBehaviour
{
	public GameObject eventReceiver;
	public string callWhenFinished;
	Animation mAnim;

	public bool isPlaying { get { return mAnim != null && mAnim.isPlaying; } }

	public static ActiveAnimation Play(Animation anim, string clipName, AnimationOrTween.Direction playDirection)
	{
		ActiveAnimation aa = anim.GetComponent<ActiveAnimation>();
		if (aa == null) aa = anim.gameObject.AddComponent<ActiveAnimation>();
		aa.mAnim = anim;
		anim.Play(clipName);
		aa.enabled = true;
		return aa;
	}

	// Nothing is sampled, so there is nothing to rewind.
	public void Reset() { }

	void Update()
	{
		if (!isPlaying) return;
		mAnim.Stop();
		if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
			eventReceiver.SendMessage(callWhenFinished, SendMessageOptions.DontRequireReceiver);
	}
}

// The game's reuse-grid add-on: the grid keeps data items and makes one cell per item through its Func,
// then hands each cell (its UIReuseScrollViewCell) its item.
public interface IReuseCellData { }

public class UIReuseScrollViewCell : MonoBehaviour
{
	public virtual void UpdateData(IReuseCellData data) { }
}

public class UIReuseScrollView : UIScrollView { }

public class UIReuseGrid : MonoBehaviour
{
	public delegate GameObject Func();

	public bool NotRestrict;
	Func mFunc;
	List<IReuseCellData> mItems = new List<IReuseCellData>();
	List<GameObject> mCells = new List<GameObject>();
	bool mReposition;

	public bool repositionNow { get { return mReposition; } set { if (value) { mReposition = true; enabled = true; } } }
	void Update() { if (mReposition) Reposition(); }

	public void InitData(Func func) { mFunc = func; }
	public void AddItem(IReuseCellData item) { mItems.Add(item); }
	public void InsertItem(int index, IReuseCellData item) { mItems.Insert(index, item); }

	// The data goes at once; with reset (the default) the cells go too, otherwise at the next reposition.
	public void ClearItem(bool reset = true)
	{
		mItems.Clear();
		if (reset) Reposition();
	}

	void Reposition()
	{
		mReposition = false;
		mCells.RemoveAll(c => c == null);
		while (mFunc != null && mCells.Count < mItems.Count)
		{
			GameObject go = mFunc();
			go.transform.SetParent(transform, false);
			mCells.Add(go);
		}
		while (mCells.Count > mItems.Count)
		{
			GameObject go = mCells[mCells.Count - 1];
			mCells.RemoveAt(mCells.Count - 1);
			go.transform.SetParent(null);
			Destroy(go);
		}
		for (int i = 0; i < mCells.Count; i++)
		{
			UIReuseScrollViewCell cell = mCells[i].GetComponent<UIReuseScrollViewCell>();
			if (cell != null) cell.UpdateData(mItems[i]);
		}
	}
}
