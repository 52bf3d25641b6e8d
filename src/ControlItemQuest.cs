/*
 * Reusable scroll cell that draws one quest with its title, description, icon, frame and claim
 * button. UpdateData takes an ItemCellQuestData from the scroll view, anchors the cell to the
 * quest scroll parent and forwards the cell's fields to SetData. Clicking the cell hands it to
 * UIMgrQuest for details. Claiming sends the reward ID and, on success, shows the granted items,
 * lowers GameData's pending reward count and asks UIMgrQuest to refresh.
 */
using UnityEngine;

public class ControlItemQuest : UIReuseScrollViewCell
{
	public		Boomlagoon.JSON.JSONArray	mData				= null;
	public		Boomlagoon.JSON.JSONArray	mRewardData			= null;

	public		char						mAlphabet			= '\0';
	public		int							mTestCode			= 0;

	public void SetData( Boomlagoon.JSON.JSONArray data,
	                    Boomlagoon.JSON.JSONArray rewardData = null, char alphabet = '\0')
	{
		mData	= data;
		mRewardData = rewardData;
		mAlphabet = alphabet;

		int	questCode = 0;
		int	questState = 0;

		// There are two row layouts. If index 1 is below 100000, the code and state sit at 2 and
		// 3; otherwise index 1 is the code and 2 the state. Example: [x, 150001, 1] gives code
		// 150001 with state 1.
		if (data [1].Int < 100000) {
			questCode = data [2].Int;
			questState = data [3].Int;
		} else {
			questCode = data [1].Int;
			questState = data [2].Int;
		}

		Boomlagoon.JSON.JSONObject questData = ScriptManager.sInstance.GetQuest(questCode);

		Transform	frame		= transform;
		
		Transform	panel		= frame.Find("frameQuest");
		UISprite	frameQuest	= panel.FindChild("Sprite").GetComponent<UISprite>();
		UISprite	alphabetSprite	= panel.FindChild("Alphabet").GetComponent<UISprite>();
		UISprite	iconQuest	= panel.FindChild("iconQuest").GetComponent<UISprite> ();

		UILabel lblTitle		= frame.FindChild ("name").GetComponent<UILabel> ();
		UILabel lblDesc			= frame.FindChild ("desc").GetComponent<UILabel> ();

		Boomlagoon.JSON.JSONArray args	= new Boomlagoon.JSON.JSONArray();

		mTestCode = questCode;
		if (questData != null) {
			int	objectCode	= questData ["Object_1"].Int;
			int	questType	= questData ["Type_1"].Int;
		
			int	paramCount	= 0;
		
			// Type 101 fills the Name_Code_1 template, wrapped in "$$", with the level 1 building
			// name and Value_1. Type 102 does the same with the research name and is skipped if no
			// research is found. Types 1 to 25 use Name_Code_1 as the title and Desc_Code with the
			// comma-formatted Desc_Value_1. Any other type leaves both labels with their previous
			// text.
			if (questType == 101) {
				Boomlagoon.JSON.JSONObject	buildingData	= ScriptManager.sInstance.GetBuilding(objectCode, 1);

				args.Add (Localization.Get (buildingData ["Name_code"].Int.ToString ()));
				lblTitle.text = Localization.Get ("1055");

				args.Add (questData["Value_1"].Int.ToString());

				lblDesc.text = Common.ConvertLocal ("$$" + (questData ["Name_Code_1"].Int) + "$$", args);
			}
			else if (questType == 102) {
				Boomlagoon.JSON.JSONObject	researchData	= ScriptManager.sInstance.GetResearch(objectCode, 1);

				if( researchData != null )
				{
					args.Add (Localization.Get (researchData ["Name_Code"].Int.ToString ()));
					lblTitle.text = Localization.Get ("1056");

					args.Add (questData["Value_1"].Int.ToString());
					lblDesc.text = 	Common.ConvertLocal ("$$" + (questData ["Name_Code_1"].Int) + "$$", args);
				}
			}
			else if (1 <= questType && questType <= 25)
			{
				lblTitle.text = Localization.Get (questData ["Name_Code_1"].Str);
				string convStr = Common.ConvertCommaNumber(questData ["Desc_Value_1"].Int);
	
				lblDesc.text = Common.ConvertLocal (questData ["Desc_Code"].Str, convStr);
			}
	
			iconQuest.atlas		= KOSResources.sKOSResources.GetAtlas (questData ["Atlas"].Str);
			iconQuest.spriteName= questData ["Asset"].Str;
			
			 // A letter from 'A' to 'X' marks a bingo cell, drawn with the GeneralBg frame and
			 // sprite "bingo_alpbt_" plus the letter, for example "bingo_alpbt_C". The default
			 // '\0' falls outside the range and gets base_11 with the letter hidden.
			 if ('A' <= alphabet && alphabet <= 'X')         //Bingo퀘스트
			{
				frameQuest.atlas = KOSResources.sKOSResources.GetAtlas(KOSResources.UI_ATLAS.AT_COMPACT_UI);
				frameQuest.spriteName = "GeneralBg";

				alphabetSprite.enabled = true;
				alphabetSprite.spriteName = "bingo_alpbt_" + mAlphabet;
			}
			else
			{
				frameQuest.atlas = KOSResources.sKOSResources.GetAtlas(KOSResources.UI_ATLAS.AT_ITEMS);
				frameQuest.spriteName = "base_11";

				alphabetSprite.enabled = false;
				alphabetSprite.spriteName = null;
			}
		}
		
		
		Transform btnClaim=	frame.FindChild("btnClaim");
		if (btnClaim != null) {
			// Runs even when no quest data was found; the button shows when a reward row is
			// attached or the state is 2.
			btnClaim.gameObject.SetActive (mRewardData != null || questState == 2);
		}
	}

	public override void UpdateData(IReuseCellData CellData) 
	{				
		ItemCellQuestData questCell = CellData as ItemCellQuestData;				
		UIWidget widget = GetComponent<UIWidget>();

		// Both anchors target the same parent, giving the cell a 20-unit inset on each side.
		widget.leftAnchor.target = widget.rightAnchor.target = 
            UIMgrQuest.sInstance.kingdomQuestsScrollParent;
			
		widget.leftAnchor.absolute	= 20;
		widget.rightAnchor.absolute = -20;

		SetData(questCell.quest, questCell.reward, questCell.alphabet);
	}

	public void OnClickSelf()
	{
		if (UIMgrQuest.sInstance != null)
		{
			UIMgrQuest.sInstance.OnClickQuestDetail(this);	
		}
		return ;
	}

	public void OnClickClaim()
	{
		// A quest in state 2 shows the button without a reward row; there is then no reward to claim.
		if (mRewardData == null)
			return;
		Boomlagoon.JSON.JSONObject jsonData = new Boomlagoon.JSON.JSONObject();
		jsonData.Add("rewardID", mRewardData[0].Long);
		Network.sNetwork.Send("claimReward", jsonData, CallbackClaimReward);
	}

	public void CallbackClaimReward(Boomlagoon.JSON.JSONArray json)
	{
		int error = json[0].Int;
		// A nonzero error code returns without any message or refresh.
		if (error != 0)
			return;

		// json[1] is a list of [itemCode, count] pairs, joined with "/". Example: two entries give
		// "name1 1,000/name2 5".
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

		// The counter is never lowered below zero.
		if (GameData.sGameData.mNumReward > 0) {
			GameData.sGameData.mNumReward--;
		}

		if (UIMgrQuest.sInstance != null)
			UIMgrQuest.sInstance.RefreshQuest (null);
	}
}
