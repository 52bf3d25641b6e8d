/*
 * Ranking row whose click handlers open the player or alliance profile panel and pass it the IDs
 * stored on the row.
 */
using UnityEngine;

public class ControlItemRanking : ControlItemClip {
	public long	mKingdomID;
	public long	mAllianceID;

	public void OnClickPlayer() {
		GameObject uiprofile = UIMgrMenu.Instance.OpenPanel (Common.UI_ID.PROFILE, 0, null, false);
		UIMgrProfile profileScript = uiprofile.GetComponent<UIMgrProfile> ();
		
		// The player profile receives mKingdomID, not a UID.
		profileScript.mKingdomID = mKingdomID;
	}

	public void OnClickAlliance() {		
		GameObject alliance =  UIMgrMenu.Instance.OpenPanel (Common.UI_ID.PANEL_ALLIANCE_PROFILE, 0, null, true);
		UIMgrAllianceProfile allianceScript = alliance.GetComponent<UIMgrAllianceProfile> ();
		
		allianceScript.mAllianceID = mAllianceID;
	}
}
