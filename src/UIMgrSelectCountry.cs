/*
 * Builds a grid of nation flags once and keeps track of which one is selected. Init creates one
 * flag per entry in Common.nationCodes, checks the current nation and moves it to the front, and,
 * outside the new-user flow, anchors the flags in three columns. Clicking a flag routes through
 * OnClickNation to ChangeNation, which moves the check mark and updates the selection read by
 * mCurrentNationCode.
 */
using UnityEngine;

public class UIMgrSelectCountry : MonoBehaviour
{
	/// <summary>
	/// Makes later Init calls do nothing, so flags are never duplicated.
	/// </summary>
	bool _initOnce;
	public UIGrid grid;
	public GameObject goFlag;
	public GameObject scrCountries;
	ItemFlag		mSelectItemFlag;

	public string mCurrentNationCode
	{
		get {
			// Returns null until a flag has been selected.
			return mSelectItemFlag ? mSelectItemFlag.Nation : null;
		}
	}

	public virtual void Init(string currentNationCode)
	{
		var flagList = new System.Collections.Generic.List<GameObject>();
		if (_initOnce == false)
		{
			grid.enabled = true;

			for (var i = 0; i < Common.nationCodes.Length; i++)
			{
				var 	go 			= Instantiate (goFlag);
				go.transform.SetParent(grid.transform, false);
				var     itemFlag = go.GetComponent<ItemFlag>();
				var		evt		= new EventDelegate();
				evt.SetEx (this, "OnClickNation", go);
				itemFlag.Init(Common.nationCodes[i], evt);
 
				if(Common.nationCodes[i] == currentNationCode)
				{
					itemFlag.Check();
					// The current nation is placed first both in the hierarchy and in flagList, so
					// it receives the first column's anchors.
					itemFlag.gameObject.transform.SetSiblingIndex(0);
					flagList.Insert(0, go);
					mSelectItemFlag = itemFlag;
				}
				else
				{
					itemFlag.UnCheck();
					flagList.Add(go);
				}
				go.name		= Common.nationCodes[i];
			}

			if (null == UIMgrNewUser.sInstance)
				SetAnchor(flagList);

			_initOnce = true;
		}
	}

	public virtual void OnClickNation(GameObject go)
	{
		ChangeNation(go);
	}

	/// <summary>
	/// Anchors cycle through left, centre and right columns: for five flags the columns are 1, 2,
	/// 3, 1, 2. The left column spans 5 to 245 from the left edge, the centre ±120 around the
	/// middle, and the right -245 to -5 from the right edge.
	/// </summary>
	public void SetAnchor(System.Collections.Generic.List<GameObject> flagList)
	{
		var index = 0;

		foreach (var item in flagList)
		{
			var uiWidget 			= item.GetComponent<UIWidget> ();
			uiWidget.leftAnchor.target = scrCountries.transform;
			uiWidget.rightAnchor.target = scrCountries.transform;

			index++;
			switch (index) {
			case 1:
				uiWidget.leftAnchor.relative = 0f;
				uiWidget.leftAnchor.absolute = 5;
				uiWidget.rightAnchor.relative = 0f;
				uiWidget.rightAnchor.absolute = 245;
				break;
			case 2:
				uiWidget.leftAnchor.relative = 0.5f;
				uiWidget.leftAnchor.absolute = -120;
				uiWidget.rightAnchor.relative = 0.5f;
				uiWidget.rightAnchor.absolute = 120;
				break;
			case 3:
				uiWidget.leftAnchor.relative = 1f;
				uiWidget.leftAnchor.absolute = -245;
				uiWidget.rightAnchor.relative = 1f;
				uiWidget.rightAnchor.absolute = -5;
				index = 0;
				break;
			}

			Debug.Log (item.name);
			// Anchors are recalculated only when the widget is enabled, not every frame.
			uiWidget.updateAnchors = UIRect.AnchorUpdate.OnEnable;
		}
	}

	protected virtual void ChangeNation(GameObject go)
	{
		var itemFlag = go.GetComponent<ItemFlag>();
		if(null != mSelectItemFlag)
		{
			// Clicking the already selected nation changes no check marks.
			if(itemFlag.Nation != mSelectItemFlag.Nation)
			{
				itemFlag.Check();
				mSelectItemFlag.UnCheck();
			}
		}
		else
		{
			itemFlag.Check();
		}

		mSelectItemFlag = itemFlag;
	}
}
