/*
 * Coordinates the drag-scroll forwarders on the "Outline" child. Start hooks each one's scroll
 * view. onDragStarted disables every forwarder except those whose scroll view is dragging, and
 * onStoppedMoving re-enables them all. With no Outline child, Start returns early, so no callbacks
 * are registered.
 */
using UnityEngine;

public class ControlPanelVipInfo : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
		GameObject goTopOutline = Common.FindChildObject(this.gameObject, "Outline");
		
		if(goTopOutline == null)
		{	
			return;
		}
		ScrollView = goTopOutline.GetComponents<UIDragScrollView>();
		
	
		for (int i = 0; i < ScrollView.Length; i++)
		{
			if(ScrollView[i].scrollView == null)
			{
				// A forwarder with no scroll view set is linked to the nearest UIScrollView among
				// its parents.
				ScrollView[i].scrollView = NGUITools.FindInParents<UIScrollView>(ScrollView[i].transform);
			}
			
			if(ScrollView[i].scrollView)
			{
				ScrollView[i].scrollView.onDragStarted += onDragStarted;
				ScrollView[i].scrollView.onStoppedMoving += onStoppedMoving; 
			}
			
		}
	}
	
	public void onDragStarted()
	{
		for(int i=0; i<ScrollView.Length; ++i)
		{
			ScrollView[i].enabled=false;
			if(ScrollView[i].scrollView && ScrollView[i].scrollView.isDragging )
			{
				ScrollView[i].enabled = true;
			}
		}
	}
	
	public void onStoppedMoving()
	{
		for(int i=0; i<ScrollView.Length; ++i)
		{
			ScrollView[i].enabled = true;
		}
	}
	
	[HideInInspector]
	public GameObject go;
	[HideInInspector]
	public bool mbTopMenu = false;
	[HideInInspector]
	public UIDragScrollView[] ScrollView;
}
