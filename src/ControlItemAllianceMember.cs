using UnityEngine;
using Boomlagoon.JSON;

/// <summary>
/// One member row of an alliance's member lists: the button panels for a leader (promote, demote),
/// a member (gift) and the managing rank (manage), the member's row and the alliance it belongs to.
/// </summary>
public class ControlItemAllianceMember : MonoBehaviour
{
	public GameObject panelLeader;
	public GameObject panelMember;
	public GameObject panelAuth;

	// [uid, name, killScore, rank, lastVisit, shogunAbility]
	public JSONArray mData;
	public long AllianceId;
}
