/*
 * Fills a bingo quest popup in Start from mQuest: index 2 picks the quest table row and the icon
 * sprite, index 4 is the progress shown against the row's Value_1, and six reward values fill the
 * $$1071$$ template.
 */
using UnityEngine;

public class UIPopUpQuestInfo : UIPopUpRoot {

	public Boomlagoon.JSON.JSONArray mQuest;
	public UISprite imgIcon;
	public UILocalize lblName;
	public UILabel lblGoal;
	public UILabel lblReward;


	// Use this for initialization
	void Start ()
	{
		Boomlagoon.JSON.JSONObject quest = ScriptManager.sInstance.GetBingoQuest(mQuest[2].Int);
		
		imgIcon.spriteName = ("icon_" + mQuest[2].Int);
		lblName.SetKey(quest["Name_Code_1"].Int.ToString());
		lblGoal.text = "("+Common.ConvertCommaNumber(mQuest[4].Int)+"/"+Common.ConvertCommaNumber(quest["Value_1"].Int)+")";
		
		// The reward values are added in order 1 to 6 as the template's arguments.
		Boomlagoon.JSON.JSONArray rewardInfo = new Boomlagoon.JSON.JSONArray();

		rewardInfo.Add(quest["Rewardr_value_1"].Int);
		rewardInfo.Add(quest["Rewardr_value_2"].Int);
		rewardInfo.Add(quest["Rewardr_value_3"].Int);
		rewardInfo.Add(quest["Rewardr_value_4"].Int);
		rewardInfo.Add(quest["Rewardr_value_5"].Int);
		rewardInfo.Add(quest["Rewardr_value_6"].Int);
		
		lblReward.text = Common.ConvertLocal("$$1071$$", rewardInfo);
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	public void OnClickMove()
	{
	}
}
