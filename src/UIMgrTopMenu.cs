/*
 * Switches the top menu among four display states, NO, NOTASK, CIRCLE and BAR, after a button
 * press or a vertical drag on btnTask. stateFun is indexed by the enum value, so its order must
 * match TOP_TYPE, and MAX has no entry. Each state function either updates UIMgrMenu's task flags
 * or tweens panelTopView.
 */
using UnityEngine;

public class UIMgrTopMenu : MonoBehaviour
{
	public static UIMgrTopMenu Instance;
	
	Vector2	mDelta;
	
	public enum TOP_TYPE 	{ NO = 0, NOTASK, CIRCLE, BAR, MAX };
	
	public GameObject btnTask;	
	
	public GameObject panelTopView;
	public GameObject panelTask;
	public GameObject barSprite;
	public UIWidget content;
	int mBaseHeight;
	
	TOP_TYPE type	     = TOP_TYPE.CIRCLE;
	TOP_TYPE before_type = TOP_TYPE.CIRCLE;
	
	bool mUpDown = true;
		
	public delegate void State();
	State[] stateFun;

	void Start()
	{
		Instance = this;
		
		stateFun = new State[] {new State(No),
							    new State(NoTask),
							    new State(Circle),
							    new State(Bar)
		};	
	
		mBaseHeight = content.height;
	}

	/// <summary>
	/// A handler is added only when its slot is empty, so re-enabling the object doesn't stack
	/// duplicates.
	/// </summary>
	void OnEnable()
	{
		UIEventListener listener = UIEventListener.Get(btnTask);
		if (listener.onDrag == null)	
			listener.onDrag += new UIEventListener.VectorDelegate(OnDrag);
		if (listener.onDragEnd == null)	
			listener.onDragEnd += new UIEventListener.VoidDelegate(listenerOnDragEnd);
	}
	
	void OnDestroy()
	{
		UIEventListener listener = UIEventListener.Get(btnTask);
		listener.onDrag    -= new UIEventListener.VectorDelegate(OnDrag);
		listener.onDragEnd -= new UIEventListener.VoidDelegate(listenerOnDragEnd);
	}

	/// <summary>
	/// Moves through the states back and forth. With jobs: CIRCLE goes to BAR, then 4 wraps to
	/// CIRCLE heading down, then NOTASK and NO, and -1 becomes NOTASK heading up. Without jobs the
	/// upper limit is NOTASK, so from CIRCLE the index 3 wraps to NO. The state function runs even
	/// when the type is unchanged.
	/// </summary>
	public void ButtonType()
	{	
		before_type = type;
		if(!mUpDown) {
			int index = (int)type;
			index--;
			if(index < 0) {
				mUpDown = true;
				index = 1;
			}
			type = (TOP_TYPE)index;
		} else {
			int index = (int)type;
			index++;
			if(KingdomManager.sInstance.mJobList.Count>=1) {
				if(index > 3) {
					index = 2;
					mUpDown = false;
				}
			} else {
				if(index > 1) {
					index = 0;
					mUpDown = false;
				}
			}
			type = (TOP_TYPE)index;
		}
		
		if(before_type != type && type == TOP_TYPE.BAR && KingdomManager.sInstance.mJobList.Count == 0) {
			type = TOP_TYPE.CIRCLE;
		}
				
		stateFun[(int)type]();
	}
	
	public TOP_TYPE GetTopType()
	{
		return type;
	}
	
	/// <summary>
	/// mBaseHeight is captured in Start, so the given height is added to the original content
	/// height, not to the current one.
	/// </summary>
	public void SetHeight(int height)
	{
		content.height = mBaseHeight + height;
	}
	
	void Circle()
	{
		if(UIMgrMenu.Instance) {
			UIMgrMenu.Instance.taskOpened = false;
			UIMgrMenu.Instance.noTask = false;		
			UIMgrMenu.Instance.ClearTasks();
		}
	}
	
	/// <summary>
	/// Slides the top view up by the content height over 0.2 seconds. NoTask slides it back when
	/// leaving NO.
	/// </summary>
	void No()
	{
		if (UIMgrMenu.Instance) {
			LeanTween.moveLocal (panelTopView, new Vector2 (0, content.height), 0.2f);
		}
	}
	
	void NoTask()
	{	
		if(before_type == TOP_TYPE.NO) {
			LeanTween.moveLocal(panelTopView, new Vector2 (0,0), 0.2f);
		}
		
		if(UIMgrMenu.Instance) {
			UIMgrMenu.Instance.NOTasks();
			Instance.SetHeight(0);
		}
	}
	
	void Bar()
	{
		if(UIMgrMenu.Instance) {
			UIMgrMenu.Instance.noTask = false;
			UIMgrMenu.Instance.taskOpened = true;
			UIMgrMenu.Instance.ResetTasks();
		}
	}
	
	void OnDrag(GameObject go, Vector2 delta)
	{
		mDelta = delta;
	}
	
	/// <summary>
	/// Uses the last drag delta. Upward moves one state toward NO, downward one toward BAR, clamped
	/// at both ends, and a zero y changes nothing. BAR without jobs falls back to CIRCLE, and the
	/// state function runs only when the type changed.
	/// </summary>
	void listenerOnDragEnd(GameObject go)
	{
		before_type = type;
		if ( mDelta.y > 0 ) {
			int		index = (int)type;
			index--;
			index = Mathf.Max(0, index);
			
			type = (TOP_TYPE)index;
			
			mUpDown = false;
			
		} else if ( mDelta.y < 0 ) {
			int		index = (int)type;
			index++;
			
			index = Mathf.Min((int)TOP_TYPE.BAR, index);
			
			type = (TOP_TYPE)index;
			
			mUpDown = true;
		}
		
		if(before_type != type && type == TOP_TYPE.BAR && KingdomManager.sInstance.mJobList.Count == 0) {
			type = TOP_TYPE.CIRCLE;
		}
		
		if(before_type != type)
		stateFun[(int)type]();
	}
}
