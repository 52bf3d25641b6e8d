/*
 * Popup whose Start fills the title and description labels with its own class name as fixed text.
 */
using UnityEngine;
using Boomlagoon.JSON;

public class UIPopUpWeeklyEventQuestRewards : UIPopUpRoot {
	
	public delegate void OKCallback(JSONArray data);
	
	public UILabel lblTitle;
	public UILabel lblDesc;
	
	// Use this for initialization
	void Start () {
		lblTitle.text = "UIPopUpWeeklyEventQuestRewards";
		lblDesc.text = "UIPopUpWeeklyEventQuestRewards";
	}
}
