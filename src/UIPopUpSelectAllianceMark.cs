/*
 * Shows 122 alliance mark icons in a table, highlights one at a time, and passes the chosen mark
 * code back through mFunc when OK is pressed.
 */
using UnityEngine;
using Boomlagoon.JSON;

public class UIPopUpSelectAllianceMark : UIPopUpRoot
{
	public GameObject tblMarks, currentMark;

	public int mEmblemCode = 0;

	void Start()
	{
		// mParam must hold the current mark code as an integer string; int.Parse throws on any
		// other text.
		mEmblemCode = int.Parse(mParam);

		for (int i = 1; i <= 122; i++)
		{
			// D4 pads the index to four digits, so i = 7 gives sprite "m_0007" and i = 122 gives
			// "m_0122".
			string assetCode = string.Format("m_{0:D4}",i);

			GameObject goControlAllianceMarkItem = GameObject.Instantiate(KOSResources.sKOSResources.gameObjects[(int)Common.GAME_OBJECT.ICON_ALLIANCE_MARK]);
			
			goControlAllianceMarkItem.transform.SetParent(tblMarks.transform,false);

			ControlItemAllianceMarkItem itemComponent = goControlAllianceMarkItem.GetComponent<ControlItemAllianceMarkItem>();
			itemComponent.sCode = i.ToString();
			
			UISprite iconMark = goControlAllianceMarkItem.GetComponent<UISprite>();
			iconMark.spriteName = assetCode;
			
			UIButton btnControlAllianceMarkItem = goControlAllianceMarkItem.GetComponent<UIButton>();
			EventDelegate eventSelectMark = new EventDelegate();
			// Each button is wired to call OnClickSelectMark with its own icon object.
			eventSelectMark.SetEx(this, "OnClickSelectMark", goControlAllianceMarkItem);
			EventDelegate.Add(btnControlAllianceMarkItem.onClick, eventSelectMark);

			if(mEmblemCode == i)
			{
				// Marks the current code as selected while the icons are being created, before the
				// table is repositioned.
				OnClickSelectMark(goControlAllianceMarkItem);
			}
		}
        
        // The table is enabled and repositioned only after all icons exist, so it lays them out
        // once.
        tblMarks.GetComponent<UITable>().enabled = true;
        tblMarks.GetComponent<UITable>().Reposition();
	}

	/// <summary>
	/// 확인
	/// </summary>
	public void OnClickOK()
	{
		if (mFunc != null)
		{
			JSONArray jsonMarkData = new JSONArray();
			// mFunc receives a one-element array holding the selected code; the popup closes
			// whether or not mFunc is set.
			jsonMarkData.Add(mEmblemCode);
			
			mFunc(jsonMarkData);
		}

		OnClose();
	}

	/// <summary>
	/// 체크
	/// </summary>
	/// <param name="go">Go.</param>
	private void OnClickSelectMark(GameObject go)
	{
		// The "selected" child is hidden on the previous icon and shown on the new one, so at most
		// one mark is highlighted.
		ControlItemAllianceMarkItem itemComponent = go.GetComponent<ControlItemAllianceMarkItem>();

		if (currentMark != null)
		{
			GameObject selected = Common.FindChildObject(currentMark,"selected");
			selected.SetActive(false);
		}
		
		currentMark = go;

		if (currentMark != null)
		{
			GameObject selected = Common.FindChildObject(currentMark,"selected");
			selected.SetActive(true);
			mEmblemCode = int.Parse(itemComponent.sCode);
		}
	}	
}
