using UnityEngine;

/// <summary>
/// The tutorial layer. SetParent lifts an object onto it (above everything else) and ResetParent
/// puts it back under its own parent.
/// </summary>
public class UIMgrTutorialStep : MonoBehaviour
{
	public static UIMgrTutorialStep inst;

	/// <summary>
	/// The tutorial step this layer serves.
	/// </summary>
	public UIMgrTutorial.STEP step;

	/// <summary>
	/// The object lifted onto this layer, or null.
	/// </summary>
	[HideInInspector]
	public GameObject copyObejct;

	Transform mOriginParent;

	void Awake()
	{
		inst = this;
	}

	protected virtual void Start()
	{
	}

	public virtual void SetParent(GameObject go)
	{
		SetParentBase(go);
	}

	protected void SetParentBase(GameObject go)
	{
		ResetParent();
		mOriginParent = go.transform.parent;
		copyObejct = go;
		go.transform.SetParent(transform, true);
	}

	public void ResetParent()
	{
		if (copyObejct != null)
			copyObejct.transform.SetParent(mOriginParent, true);
		copyObejct = null;
		mOriginParent = null;
	}
}
