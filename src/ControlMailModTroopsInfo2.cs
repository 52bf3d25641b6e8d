/*
 * Fills a two-sided troop-info module of a mail and opens the troops-detail popup for the player's
 * side or for the opposing side. SetData finds which squad side holds the player's kingdom and
 * swaps the two button, label and grid sets so that set 0 always shows that side. It also reads
 * the direction code that the click handlers send later. SetData must run before OnClickMy or
 * OnClickEnemy, because both read the mData, mSide, mDirCode and tileType it stores.
 */
using Boomlagoon.JSON;
using UnityEngine;

public class ControlMailModTroopsInfo2 : ControlMailMod {

	JSONArray mData;
	public UIButton[] btnInfo0;
	public UILabel[] lblBtn0;
	public UIGrid grid0;
	public UIButton[] btnInfo1;
	public UILabel[] lblBtn1;
	public UIGrid grid1;
	int mSide;
	bool isExist;
	Common.TILE_TYPE tileType;
	// Use this for initialization
	void Start () {
	
	}
	
	/// <summary>
	/// Defaults to 99, the same code the sum loop treats as a non-directional row; SetData
	/// overwrites it with the direction code of the first row in combatInfoTable[2].
	/// </summary>
	int mDirCode = 99;
	public override void SetData (JSONArray data, JSONArray mailData) {
		mData = data;

		// mData layout as read here: [1] is the tile type, and [2] is the battle state, whose [0]
		// is the two-side squad list and [1] the combat info table.
		tileType = (Common.TILE_TYPE)mData [1].Int;

		JSONArray battleState = mData [2].Array;
		JSONArray squad = battleState [0].Array;
		JSONArray combatInfoTable = battleState [1].Array;

		//        0         1               2               3           		4
		//row format: [unitinfoID, itemClassCode(HTML table), itemKingdmName, ownerKingdomID, ownerDirCode]
		int belongedSide = -1;
		// Scans side 0 and then side 1, and stops at the first row whose owner kingdom ID (row[3])
		// equals the player's; if nothing matches, belongedSide stays -1 and isExist stays false.
		for (int side = 0; side < 2; side++) {
			JSONArray sq = squad [side].Array;
			for (int i = 0; i < sq.Length; i++) {
				JSONArray row = sq [i].Array;

				long itemInfoID = row [0].Long;
				string itemKingdomName = row [2].Str;
				long itemKingdomID = row [3].Long;
				int ownerDirCode = row [4].Int;
				if (itemKingdomID == GameData.sGameData.GetMyKingdomID ()) {
					belongedSide = side;
					isExist = true;
					break;
				}
			}
			if (isExist) {
				break;
			}
		}
		mSide = belongedSide;
		// When the player is on side 1, the Inspector sets are swapped so the index-0 controls
		// show the player's own side; side 0 or -1 leaves them as assigned.
		if (belongedSide == 1) {
			UIButton[] tmpBtn = btnInfo1;
			btnInfo1 = btnInfo0;
			btnInfo0 = tmpBtn;

			UILabel[] tmpLbl = lblBtn1;
			lblBtn1 = lblBtn0;
			lblBtn0 = tmpLbl;

			UIGrid tmpGrid = grid1;
			grid1 = grid0;
			grid0 = tmpGrid;
		}
		if (isExist) {
			grid0.enabled = true;
			lblBtn0[0].text = Localization.Get("585");
		}
		JSONArray dir0 = combatInfoTable[1].Array;
		JSONArray dir0_0 = dir0[0].Array;

		JSONArray dir2 = combatInfoTable [2].Array;
		JSONArray dir2_0 = dir2 [0].Array;//[0][0]
		// The direction code comes from column 4 of the first row of table entry 2, so that entry
		// must hold at least one row.
		int dirCode = dir2_0 [4].Int;
		mDirCode = dirCode;
		JSONArray dir1 = combatInfoTable [1].Array;
		int actUnit = 0;
		int staUnit = 0;
		int sieUnit = 0;
		// Adds up column 1 of each troop pair in table entry 1: rows with the shared direction
		// code go to staUnit, and rows with code 99 go to actUnit; rows with a null troop array
		// are skipped. Example: matching rows [[a,30],[b,20]] and [[c,10]] give staUnit 60.
		for (int i = 0; i < dir1.Length; i++) {
			JSONArray row = dir1 [i].Array;

			long itemInfoID = row [0].Long;
			JSONArray troops = row [1].Array;
			string itemKingdomName = row [2].Str;
			long itemKingdomID = row [3].Long;
			if (troops != null) {
				if (row [4].Int == dirCode) {
					for (int j = 0; j < troops.Length; j++) {
						staUnit += troops [j].Array [1].Int;
					}
				} else if (row [4].Int == 99) {
					for (int j = 0; j < troops.Length; j++) {
						actUnit += troops [j].Array [1].Int;
					}
				}
			}
		}

		// Sums the troop counts of the rows in table entry 2 that carry the same direction code.
		for (int i = 0; i < dir2.Length; i++) {
			JSONArray row = dir2 [i].Array;

			long itemInfoID = row [0].Long;
			JSONArray troop = row [1].Array;
			string itemKingdomName = row [2].Str;
			long itemKingdomID = row [3].Long;
			if (row [4].Int == dirCode) {
				for (int j = 0; j < troop.Length; j++) {
					sieUnit += troop [j].Array [1].Int;
				}
			}
		}
		//아무 부대도 없을때
		if (staUnit == 0) {
			btnInfo1[0].isEnabled = false;
		}
		lblBtn1[0].text = Localization.Get("605");
	}

	public void OnClickMy (GameObject go) {
		// Popup payload: [0, battle state, direction code, side, tile type]; a player on side 0
		// sends direction 99, any other side sends the stored code.
		JSONArray arr = new JSONArray ();
		arr.Add (0);
		arr.Add (mData [2].Array);
Debug.Log ("2m " + mDirCode);
		//기타일 경우
		if (mSide == 0) {
			arr.Add (99);
		} else {
			arr.Add (mDirCode);
		}
		arr.Add (mSide);
		arr.Add ((int)tileType);
		UIMgrMenu.Instance.AddPopUp (Common.UI_ID.POPUP_TROOPS_DETAIL, string.Empty, string.Empty, arr, null);
	}

	public void OnClickEnemy (GameObject go) {
		// Mirrors OnClickMy with a leading 1 and the opposite choice of direction; the side is
		// computed as 1 - mSide, so an mSide of -1 sends 2.
		JSONArray arr = new JSONArray ();
		arr.Add (1);
		arr.Add (mData [2].Array);
Debug.Log ("2e " + mDirCode);
		if (mSide == 0) {
			arr.Add (mDirCode);
		} else {
			//기타일 경우
			arr.Add (99);
		}
		arr.Add (1 - mSide);
		arr.Add ((int)tileType);
		UIMgrMenu.Instance.AddPopUp (Common.UI_ID.POPUP_TROOPS_DETAIL, string.Empty, string.Empty, arr, null);
	}
}
