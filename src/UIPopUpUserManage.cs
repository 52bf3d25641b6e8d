/*
 * Popup of actions on another player's profile: adding them as a friend, inviting them to the
 * player's alliance, and blocking or unblocking them. mProfileData comes from mParam3 and is read
 * at index 3 for the target's name and at index 8 for the target's user ID. Start asks the server
 * for the current block state to decide which of the block and unblock buttons to show. The friend
 * request checks that state again before sending addFriend. Each callback reads a result code from
 * the reply's first element and acts on success codes only.
 */
using UnityEngine;
using Boomlagoon.JSON;

public class UIPopUpUserManage : UIPopUpRoot {
	public UIButton btnAllianceInvite;
	
	public GameObject btnBlock;
	public GameObject btnUnBlock;
	
	public JSONArray mProfileData;
	// Use this for initialization
	void Start () {
		mProfileData = mParam3;
		// The button fields are looked up by path, replacing whatever was assigned in the
		// inspector.
		btnBlock = Common.FindChildObject(gameObject, new string[] {"sprFrame","btnBlock"});
		btnUnBlock = Common.FindChildObject(gameObject, new string[] {"sprFrame","btnUnBlock"});

		// 현재 대상의 블락 상태를 확인한다 
		JSONObject sendData = new JSONObject();
		sendData.Add("toKingdomName", mProfileData[3].Str);
		Network.sNetwork.Send("checkBlockStateUser", sendData, new Network.ActionCallback(CallbackCheckBlockStateUser));
		
		// The invite button stays enabled only when the player is in an alliance and the profiled
		// user's alliance ID is 0; every other case disables it.
		if(GameData.sGameData.GetMyAllianceID() == 0) {
			btnAllianceInvite.isEnabled = false;
		} else if(UIMgrProfile.Instance.GetAllianceID != 0) {
			btnAllianceInvite.isEnabled = false;
		} else if(UIMgrProfile.Instance != null && UIMgrProfile.Instance.GetAllianceID == GameData.sGameData.GetMyAllianceID()) {
			btnAllianceInvite.isEnabled = false;
		}
	}
	
	/// <summary>
	/// Block state codes: 0 shows the block button and 1 shows the unblock button. State 2, or a
	/// reply with no state array (-1), leaves both buttons as they were, and a nonzero result
	/// returns before any of this.
	/// </summary>
	public void CallbackCheckBlockStateUser(JSONArray json) {
		int res = json[0].Int;
		
		if(res != 0) return;
		
		int state = -1;
		if(json[1].Array != null) {
			state = json[1].Array[0].Obj["CODE"].Int;
		} 
		
		switch(state) {
			case -1:
				break;
			case 0:
				btnBlock.SetActive(true);
				btnUnBlock.SetActive(false);
				break;
			case 1:
				btnBlock.SetActive(false);
				btnUnBlock.SetActive(true);
				break;
			case 2:
				break;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// The block state is checked again so that state 1 gets a message instead of a friend request.
	/// </summary>
	public void OnClickInvite() {
		JSONObject sendData = new JSONObject();
		sendData.Add("toKingdomName", mProfileData[3].Str);
		Network.sNetwork.Send("checkBlockStateUser", sendData, new Network.ActionCallback(CallbackCheckBlockStateUserInvite));
	}
	
	public void CallbackCheckBlockStateUserInvite(JSONArray json) {
		int res = json[0].Int;
		
		if(res != 0) return;
		
		int state = -1;
		if(json[1].Array != null) {
			state = json[1].Array[0].Obj["CODE"].Int;
		} 
		
		JSONObject sendData = new JSONObject();
		
		// States 0 and 2 send the friend request, state 1 shows message 3919 instead, and -1 does
		// nothing.
		switch(state) {
			case -1:
				break;
			case 0:
				sendData.Add("friendName", mProfileData[3].Str);
				Network.sNetwork.Send("addFriend", sendData, new Network.ActionCallback(CallbackAddFriend));
				break;
			case 1:
				UIMgrMenu.Instance.AddInfoPopUp(Localization.Get("3919"), string.Empty);
				break;
			case 2:
				sendData.Add("friendName", mProfileData[3].Str);
				Network.sNetwork.Send("addFriend", sendData, new Network.ActionCallback(CallbackAddFriend));
				break;
		}
	}
	
	public void OnClickAllianceInvite() {
		JSONObject sendData = new JSONObject();
		sendData.Add("uid", mProfileData[8].Long);
		Network.sNetwork.Send("inviteUserToAlliance", sendData, new Network.ActionCallback(CallbackInviteUserToAlliance));
	}
	
	public void CallbackInviteUserToAlliance(JSONArray json) {
		// Here the result is read as a Number and cast to int, unlike the Int read used in the
		// other callbacks.
		int res = (int)json[0].Number;
		
		if(res == 0) {
			UIMgrMenu.Instance.AddInfoPopUp(Localization.Get("1036"), string.Empty);
		}
	}
	
	/// <summary>
	/// Result 0 shows a success message with the target's name, 1 and 2 show other messages, and
	/// any other code shows nothing.
	/// </summary>
	public void CallbackAddFriend(JSONArray json) {
		int res = json[0].Int;
		
		if(res == 0) {
			UIMgrMenu.Instance.AddInfoPopUp(Common.ConvertLocal("286", new string [] {mProfileData[3].Str}), string.Empty);
		} else if(res == 1) {
			UIMgrMenu.Instance.AddInfoPopUp(Localization.Get("2086"), string.Empty);
		} else if(res == 2) {
			UIMgrMenu.Instance.AddInfoPopUp(Localization.Get("3919"), string.Empty);
		}
	}
	
	/// <summary>
	/// Blocking asks for confirmation first, while OnClickUnBlock sends its request directly.
	/// </summary>
	public void OnClickBlock() {
		UIMgrMenu.Instance.AddConfirmPopUp(Localization.Get("285"), Localization.Get("289"), 
											new UIPopUpConfirm.OKCallback(CallbackConfirmBlockUser), null, Localization.Get("287"));
	}

	public void OnClickUnBlock() {
		
		JSONObject sendData = new JSONObject();
		sendData.Add("blockUID", mProfileData[8].Long);
		Network.sNetwork.Send("unblockUser", sendData, new Network.ActionCallback(CallbackUnBlockUser));
	}
	
	public void CallbackConfirmBlockUser(JSONArray json) {
		JSONObject sendData = new JSONObject();
		sendData.Add("blockUID", mProfileData[8].Long);
		Network.sNetwork.Send("blockUser", sendData, new Network.ActionCallback(CallbackBlockUser));		
	}
	
	/// <summary>
	/// On success the two buttons swap and the shared block list is refreshed, the same steps
	/// CallbackUnBlockUser takes in reverse.
	/// </summary>
	public void CallbackBlockUser(JSONArray json) {
		int res = json[0].Int;
		
		if(res == 0) {
			UIMgrMenu.Instance.AddInfoPopUp(Localization.Get("290"), string.Empty);
			btnBlock.SetActive(false);
			btnUnBlock.SetActive(true);
			GameData.sGameData.UpdateBlockUserList();
		}
	}
	
	public void CallbackUnBlockUser(JSONArray json) {
		int res = json[0].Int;
		
		if(res == 0) {
			UIMgrMenu.Instance.AddInfoPopUp(Localization.Get("291"), string.Empty);
			btnBlock.SetActive(true);
			btnUnBlock.SetActive(false);
			GameData.sGameData.UpdateBlockUserList();
		}
	}
}
