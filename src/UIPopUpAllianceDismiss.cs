/*
 * Confirmation popup for dismissing the player's alliance. OK stays disabled until the check
 * toggle is on, and the dismissAlliance request is sent only if the toggle is still on at click
 * time. On a zero result it leaves the alliance chat channel, clears the local chat log and
 * alliance info, and closes.
 */
using UnityEngine;
using Boomlagoon.JSON;

public class UIPopUpAllianceDismiss : UIPopUpRoot
{
    public GameObject btnOk;
    public GameObject btnCheck;

	// Use this for initialization
	void Start () 
	{
        // Starts disabled; OnClickAgree enables it once the toggle is checked.
        btnOk.GetComponent<UIButton>().isEnabled = false;
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}

    public void OnClickDismiss()
    {
        // The toggle is checked again here, so a click while it is off sends nothing.
        if (!btnCheck.GetComponent<UIToggle>().value)
        {
            return;
        }

        JSONObject json = new JSONObject();
        Network.sNetwork.Send("dismissAlliance", json, CallbackDismissAlliance);
    }

    public void CallbackDismissAlliance(JSONArray json)
    {
        int result = (int)json[0].Number;
        if (result == 0)
        {
            JSONObject2 leaveData = new JSONObject2();
            // The alliance ID has to be read from mMyAllianceInfo before that field is set to null
            // below.
            leaveData.AddField("id", GameData.sGameData.mMyAllianceInfo[0].Long);
            Network.sNetwork.mSocket.Emit("alliance.chat.leave", leaveData);

            UIMgrMenu.Instance.clearAllianceChatLog();

            GameData.sGameData.mMyAllianceInfo = null;

            OnClose();
        }
    }

    /// <summary>
    /// Copies the toggle state onto the OK button each time the toggle is clicked.
    /// </summary>
    public void OnClickAgree()
    {
        if (btnCheck.GetComponent<UIToggle>().value)
        {
            btnOk.GetComponent<UIButton>().isEnabled = true;            
        }
        else
        {
            btnOk.GetComponent<UIButton>().isEnabled = false;
        }
    }
}
