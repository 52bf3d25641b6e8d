/*
 * Shows a player-to-player mail. SetData wraps the raw JSONArray in MailData and fills the header,
 * subject, time and body labels, then reveals up to five coordinate buttons from AdditionalInfo. A
 * coordinate button click reaches OnClickLocation, which moves the map to that spot.
 * OnClickReceiver opens the profile of the UID kept in mUID. Both click handlers read state set by
 * SetData, so it must run first.
 */
using UnityEngine;
using Boomlagoon.JSON;

public class ControlPanelMailNormal : MonoBehaviour 
{
	public UILabel lblReceiversInReadMail;
	public UILabel lblSubjectInReadMail;
	public UILabel lblContentInReadMail;
	
	// 位置
	public GameObject[] lblLocation;
	public UILabel lblTime;
	
	/// <summary>
	/// UID of the other party: the recipient for sent mail, the sender otherwise. OnClickReceiver
	/// reads it.
	/// </summary>
	[SerializeField]
	long mUID = 0;
	private MailData mailData = null;
	
	#region fun
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
	
	public void SetData(JSONArray data)
	{
		mailData = new MailData(data);
		Debug.Log(mailData);
		string tag1 = Localization.Get("3709");
		string tag2 = Localization.Get("3710");
		// Sent mail keeps ToUID and received mail keeps FromUID. Both branches show FromName after
		// a different localized prefix.
		if(mailData.IsMailTypeSent)
		{
			lblReceiversInReadMail.text = tag2 + mailData.FromName;
			mUID = mailData.ToUID;
		}
		else
		{
			lblReceiversInReadMail.text = tag1 + mailData.FromName;
			mUID = mailData.FromUID;
		}
		lblSubjectInReadMail.text = mailData.Subject;
		lblTime.text = mailData.timeStr;

		// 座標最多5次後開放 for UI
		for(int i=0; i<5; i++) {
			lblLocation[i].SetActive(false);
		}
		
		if(mailData.AdditionalInfo != null) {
			// AdditionalInfo is read as flat triples (E, X, Y), and triple i/3 fills slot i/3. For
			// example, 6 values fill slots 0 and 1. At most 15 values fit the five slots.
			for(int i=0; i<mailData.AdditionalInfo.Length; i+=3) {
				int idx = i/3;
				
				UILabel lblLoc = Common.FindChildObject(lblLocation[idx], "Label").GetComponent<UILabel> ();
				lblLoc.text = "E:" + mailData.AdditionalInfo[i].Int + " X:" + mailData.AdditionalInfo[i+1].Int + " Y:" + mailData.AdditionalInfo[i+2].Int;
				
				lblLocation[idx].SetActive(true);
				
				EventDelegate ed = new EventDelegate();
				// The slot GameObject is passed as the argument. OnClickLocation parses its name
				// as the slot index, so slots must be named "0" to "4".
				ed.SetEx(this, "OnClickLocation", lblLocation[idx]);
				EventDelegate.Add( lblLocation[idx].GetComponent<UIButton>().onClick, ed);
			}
		}
		
		lblContentInReadMail.text = mailData.Content;
	}

	public void OnClickLocation(GameObject go)
	{
		// idx*3+1 and idx*3+2 pick X and Y, so slot "1" reads entries 4 and 5.
		int idx = int.Parse(go.name);
		int x = mailData.AdditionalInfo[idx * 3 + 1].Int;
		int y = mailData.AdditionalInfo[idx * 3 + 2].Int;
		// Without an empire map instance, the menu opens the map and the target is stored in
		// GameData.sGameData.mTargetCenter. Otherwise the existing map centers on the tile
		// directly.
		if( null == UIMgrEmpire.Instance )
		{
			UIMgrMenu.Instance.CloseAllPanel();
			UIMgrMenu.Instance.OnClickEmpireMap();
			
			GameData.sGameData.mTargetCenter[0] = x;
			GameData.sGameData.mTargetCenter[1] = y;
		}
		else
		{
			UIMgrEmpire.Instance.CenterTile(x, y);
			UIMgrMenu.Instance.ClosePanel();
		}
	}
	
	public void OnClickReceiver()
	{
		GameObject goPanel = UIMgrMenu.Instance.OpenPanel(Common.UI_ID.PROFILE, 0, null, true);
		UIMgrProfile uimgrprofile = goPanel.GetComponent<UIMgrProfile> ();
		uimgrprofile.mUID = mUID;
	}
	
	#endregion
}
