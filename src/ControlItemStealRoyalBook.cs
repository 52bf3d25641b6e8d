/*
 * Drives one row of a stolen royal book list. SetData binds the server's JSON array for the theft
 * and fills the sprites, labels and button panels. Update then redraws the timer bar and label
 * each frame by comparing timestamps in that array with GameData's DB timestamp. Release and burn
 * each open a confirm popup whose callback sends a network request and, on a zero result, reloads
 * the treasure house book info. SetData must run before the first Update or click, since all of
 * them index mData.
 */
using UnityEngine;
using Boomlagoon.JSON;

public class ControlItemStealRoyalBook : MonoBehaviour {

	public UISprite sprBG;
	public UISprite sprIcon;
	public UILabel lblFrom;
	public UILabel lblLevel;
	public UIProgressBar bar;
	public UIButton btnFree;
	public UIButton btnBurn;
	public UILabel lblTime;

	private JSONArray mData;
	private long mUID;

	
	void Start () {
		
	}

	/// <summary>
	/// Returns true once the timestamp at index 15 is at or before the DB timestamp, and hides
	/// btnFree as a side effect.
	/// </summary>
	public bool GetIsBurn()
	{
		bool ret = false;
		btnFree.gameObject.SetActive(false);
		long timeFree = mData [15].Long - mData [6].Long;
		long timeBurn = mData [16].Long - mData [7].Long;
		long lastTime = mData [15].Long;
		if(lastTime - GameData.sGameData.GetDBTimestamp() <= 0)
		{
			 ret = true;
		}else
		{
			 ret = false;
		}
		return ret;
	}
	
	// Update is called once per frame
	void Update () {
		JSONObject book = ScriptManager.sInstance.GetRoyalBook (mData [5].Int);

		btnFree.gameObject.SetActive (false);

		// Only the STEAL state draws anything; in any other state btnFree stays hidden and the bar
		// and label keep their last values.
		Common.STEAL_ROYALBOOK_STATE state = (Common.STEAL_ROYALBOOK_STATE)mData[1].Int;
		if(state == Common.STEAL_ROYALBOOK_STATE.STEAL)
		{
			long timeFree = mData [15].Long - mData [6].Long;
			long timeBurn = mData [16].Long - mData [7].Long;
			long lastTime = mData [15].Long;
			long lastTimeBurn = mData [16].Long;
			btnFree.gameObject.SetActive(true);
			// After the index 15 deadline passes, burning is allowed and the bar tracks the window
			// from index 7 to index 16; e.g. start 1000, end 1600, now 1300 gives 1 - 300/600 =
			// 0.5. Before that deadline the bar tracks index 6 to index 15 instead.
			if(lastTime - GameData.sGameData.GetDBTimestamp() <= 0)
			{
				btnBurn.isEnabled = true;
				 
				bar.value = 1 - (float)(lastTimeBurn - GameData.sGameData.GetDBTimestamp())/(float)timeBurn;
				lblTime.text = Common.ConvertLocal ("2531",new string[]{Common.ConvertSecToTimeString(lastTimeBurn - GameData.sGameData.GetDBTimestamp(),Common.CONVERT_SEC_TYPE.TYPE1)});
			}else
			{
				btnBurn.isEnabled = false;
				bar.value = 1 - (float)(lastTime - GameData.sGameData.GetDBTimestamp())/(float)timeFree;
				lblTime.text = Common.ConvertLocal ("2532",new string[]{Common.ConvertSecToTimeString(lastTime - GameData.sGameData.GetDBTimestamp(),Common.CONVERT_SEC_TYPE.TYPE1)});
			}
		}
	}

	public void SetData(JSONArray data, bool isOwn = true)
	{
		mData = data;
		mUID = mData[13].Long;


		int abilcode = mData[4].Int;
		JSONObject shogunAbil = ScriptManager.sInstance.GetShogunAbil (abilcode);

		// Ability Types 1 to 4 pick the matching background and icon; any other Type leaves both
		// sprites and lblLevel as they were.
		if(shogunAbil["Type"].Int == 1)
		{
			sprBG.spriteName = "bgBook_infantry";
			sprIcon.spriteName = "iconBook_infantry";
		}else if(shogunAbil["Type"].Int == 2)
		{
			sprBG.spriteName = "bgBook_archers";
			sprIcon.spriteName = "iconBook_archers";
		}else if(shogunAbil["Type"].Int == 3)
		{
			sprBG.spriteName = "bgBook_cavary";
			sprIcon.spriteName = "iconBook_cavary";
		}else if(shogunAbil["Type"].Int == 4)
		{
			sprBG.spriteName = "bgBook_assassin";
			sprIcon.spriteName = "iconBook_assassin";
		}

		string userName = string.Empty;
		// A non-null name at index 14 is wrapped in brackets and put before the name at index 3,
		// giving e.g. "[X]Y".
		if(mData[14].Str != null)
		{
			userName = "["+mData[14].Str + "]";
		}
		lblFrom.text = Common.ConvertLocal ("2530",new string[]{userName + mData[3].Str});
		switch(shogunAbil["Type"].Int)
		{
		case 1: lblLevel.text = Localization.Get("298")+" Lv."+ mData[5].Int;	break;
		case 2: lblLevel.text = Localization.Get("299")+" Lv."+ mData[5].Int;	break;
		case 3: lblLevel.text = Localization.Get("300")+" Lv."+ mData[5].Int;	break;
		case 4: lblLevel.text = Localization.Get("301")+" Lv."+ mData[5].Int;	break;
		}

		GameObject panelBtnFree = Common.FindChildObject(gameObject,new string[]{"panel","btnFree"});
		GameObject panelBtnBurn = Common.FindChildObject(gameObject,new string[]{"panel","btnBurn"});

		// Rows that are not the player's own hide both action panels, so their release and burn
		// buttons are not shown.
		if(isOwn)
		{
			panelBtnFree.SetActive(true);
			panelBtnBurn.SetActive(true);
		}else{
			panelBtnFree.SetActive(false);
			panelBtnBurn.SetActive(false);
		}
	}

	public void OnClickRelease(){
		UIMgrMenu.Instance.AddConfirmPopUp (
			Localization.Get("285"),
			Common.ConvertLocal("2533",new string[]{mData[3].Str}),
			CallbackConfirmRelease,
			null);
	}

	void CallbackConfirmRelease(JSONArray data){
		JSONObject d = new JSONObject();
 		// IDs are sent as doubles, the numeric type JSONObject holds; index 11 identifies the
 		// theft and index 0 the book.
 		d.Add("stealID",(double)mData[11].Long);
		d.Add("royalBookID",(double)mData[0].Long);
		Network.sNetwork.Send( "releaseRoyalBook", d, CallbackReleaseRoyalBook );
	}

	void CallbackReleaseRoyalBook(JSONArray data){
		int ret = data[0].Int;
		// A result code of 0 means success; any other code is ignored without feedback.
		if (ret == 0) {
			UIMgrTreasureHouse.Instance.RequestRoyalBookInfo (false);
		}
	}

	public void OnClickBurn(){
		UIMgrMenu.Instance.AddConfirmPopUp (
			Localization.Get("285"),
			Common.ConvertLocal("2534",new string[]{mData[3].Str}),
			CallbackConfirmBurn,
			null);
	}
	void CallbackConfirmBurn(JSONArray data){
		// The animation starts before the request is sent, so it plays whatever the server
		// answers.
		UIMgrTreasureHouse.Instance.PlayBurnAnimation ();
		JSONObject d = new JSONObject();
		d.Add("stealID",(double)mData[11].Long);
		d.Add("royalBookID",(double)mData[0].Long);
		Network.sNetwork.Send( "burnRoyalBook", d, CallbackBurnRoyalBook );
	}
	void CallbackBurnRoyalBook(JSONArray data){
		int ret = data[0].Int;
		if (ret == 0) {
			UIMgrTreasureHouse.Instance.RequestRoyalBookInfo (false);
			GameData.sGameData.mBuffList = data [1].Array; // 황식서 반응형 UI 부분 처리
			// RefreshBuff runs after mBuffList is replaced, so the menu draws the buffs returned
			// at data[1].
			UIMgrMenu.Instance.RefreshBuff();
		}
	}
	public void OnClickStealBook(){
	 
		GameObject ui = UIMgrMenu.Instance.OpenPanel (Common.UI_ID.PROFILE);
		UIMgrProfile profile = ui.GetComponent<UIMgrProfile> ();

		// mUID was read from index 13 in SetData; it is set right after OpenPanel so the new
		// profile panel receives that ID.
		profile.mUID = mUID;
	}
}
