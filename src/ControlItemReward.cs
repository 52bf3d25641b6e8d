/*
 * Shows one reward entry and claims it. SetData stores the row, with index 0 the reward ID and
 * index 1 a list of [itemCode, amount] pairs, and fills panels panel1 to panel8 under Grid.
 * OnClickClaim sends the ID, and on success the callback lists the granted items, reloads the
 * reward list pop-up if it is open and lowers the pending reward count.
 */
using UnityEngine;

public class ControlItemReward : MonoBehaviour {
	public Boomlagoon.JSON.JSONArray	mData;

	void Start () {
	}
	
	void Update () {
	}

	public void SetData(Boomlagoon.JSON.JSONArray data)
	{
		mData = data;

		GameObject goGrid = Common.FindChildObject(gameObject, "Grid");
		Boomlagoon.JSON.JSONArray entryReward = mData [1].Array;
		// At most eight entries are drawn; panels past the entry count are left untouched.
		for (int i = 0; i < entryReward.Length && i < 8; i++) {
			GameObject goPanel			= Common.FindChildObject(goGrid, "panel" + (i + 1));
			
			UILabel lblName				= Common.FindChildObject(goPanel, "name").GetComponent<UILabel>();
			UILabel lblValue			= Common.FindChildObject(goPanel, "value").GetComponent<UILabel>();

			Boomlagoon.JSON.JSONArray reward = entryReward[i].Array;

			Boomlagoon.JSON.JSONObject itemData = ScriptManager.sInstance.GetItem (reward [0].Int);

			lblName.text = Localization.Get (itemData ["Name_Code"].Str);
			lblValue.text = Common.ConvertCommaNumber(reward [1].Long);
		}

	}

	public void OnClickClaim()
	{
		Boomlagoon.JSON.JSONObject jsonData = new Boomlagoon.JSON.JSONObject();
		jsonData.Add("rewardID", mData[0].Long);
		Network.sNetwork.Send("claimReward", jsonData, CallbackClaimReward);
	}

	public void CallbackClaimReward(Boomlagoon.JSON.JSONArray json)
	{
		int error = json[0].Int;
		// Any nonzero code ends the callback with no message.
		if (error == 0)
		{
			Boomlagoon.JSON.JSONArray entryReward = json[1].Array;
			string strReward = string.Empty;

			for(int i = 0; i < entryReward.Length; i++)
			{
				Boomlagoon.JSON.JSONArray reward = entryReward[i].Array;

				int itemCode = reward[0].Int;
				int count = reward[1].Int;

				Boomlagoon.JSON.JSONObject itemData = ScriptManager.sInstance.GetItem(itemCode);

				if (i > 0)
					strReward += "/";

				strReward += Localization.Get(itemData["Name_Code"].Str);
				strReward += " " + Common.ConvertCommaNumber(count);
			}
			UIMgrMenu.Instance.ShowAlarm(Localization.Get("2096") + "\n" + strReward);

			if (UIPopUpRewardList.sInstance != null)
				UIPopUpRewardList.sInstance.RequestList();

			// The counter is never lowered below zero.
			if (GameData.sGameData.mNumReward > 0) {
				GameData.sGameData.mNumReward--;
			}
		}
	}
}
