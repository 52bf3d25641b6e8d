using UnityEngine;

/// <summary>
/// The profile panel (UI_ID.PROFILE, Resources "Shogun/panelProfile"). The opener sets whose
/// profile it shows: mUID (a player) or mKingdomID (a kingdom); both 0 = my own.
/// </summary>
public class UIMgrProfile : UIMgrRoot
{
	public static UIMgrProfile Instance;

	public long mUID;
	public long mKingdomID;

	// the shown player's alliance (0 = none); the panel loads no profile data yet, so it stays 0
	private long mAllianceID;

	public long GetAllianceID { get { return mAllianceID; } }

	void Awake()
	{
		Instance = this;
	}
}
