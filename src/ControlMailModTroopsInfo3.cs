/*
 * Fills a three-button troop-info module of a mail and opens the troops-detail popup with a
 * payload that depends on which button was clicked. SetData finds the player's side in the squad
 * list and hides buttons 1 and 2 when the player took part. When the combat info table has more
 * than one entry and column 0 of the first row of entry 1 is zero, it also stores a direction
 * code. OnClickMy reads mData, mSide and mDirCode, so SetData must run first.
 */
using Boomlagoon.JSON;
using UnityEngine;

public class ControlMailModTroopsInfo3 : ControlMailMod {

	JSONArray mData;
	public UIButton[] btnInfo0;
	public UILabel[] lblBtn0;
	public UIGrid grid0;
	int mSide;
	// Use this for initialization
	void Start () {
	
	}
	
	/// <summary>
	/// Stays 99 unless SetData reaches the branch that reads table entry 2.
	/// </summary>
	int mDirCode = 99;
	public override void SetData (JSONArray data, JSONArray mailData) {
		mData = data;
		// Here the battle state is mData[1], not mData[2], and no tile type is read.
		JSONArray battleState = mData [1].Array;
		JSONArray squad = battleState [0].Array;
		JSONArray combatInfoTable = battleState [1].Array;
		bool isExist = false;
		int belongedSide = -1;
		// First-match scan: stops on the first squad row owned by the player's kingdom; if none is
		// found, belongedSide stays -1.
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
		// Hiding buttons 1 and 2 also changes OnClickMy, which checks whether both are active to
		// choose between 99 and the direction code.
		if (isExist) {
			btnInfo0[1].gameObject.SetActive(false);
			btnInfo0[2].gameObject.SetActive(false);
			grid0.enabled = true;
			lblBtn0[0].text = Localization.Get("585");
		}
		// A table holding only entry 0 has no directional data, so mDirCode keeps 99.
		if (combatInfoTable.Length == 1) {
			return;
		}
		JSONArray dir1 = combatInfoTable [1].Array;
		JSONArray dir1_0 = dir1 [0].Array;
		long itemKingdomID0 = dir1_0 [0].Long;
		// The direction code is read from entry 2, and the unit sums are computed, only when
		// column 0 of the first row of entry 1 is zero.
		if (itemKingdomID0 == 0) {

		JSONArray dir2 = combatInfoTable [2].Array;
		JSONArray dir2_0 = dir2 [0].Array;
		int dirCode = dir2_0 [4].Int;
		mDirCode = dirCode;
		JSONArray dir1_1 = combatInfoTable [1].Array;
		int actUnit = 0;
		int staUnit = 0;
		int sieUnit = 0;
		// Rows carrying the direction code add to staUnit, and rows carrying 99 add to actUnit;
		// each row's troop array must be non-null.
		for (int i = 0; i < dir1_1.Length; i++) {
			JSONArray row = dir1_1 [i].Array;

			long itemInfoID = row [0].Long;
			JSONArray troops = row [1].Array;
			string itemKingdomName = row [2].Str;
			long itemKingdomID = row [3].Long;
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
		}
	}

	public void OnClickMy (GameObject go) {
		JSONArray arr = new JSONArray ();
		arr.Add (0);
		arr.Add (mData [1].Array);
Debug.Log ("3m " + mDirCode);
Debug.Log ("mSide=" + mSide);
		//기타일 경우
		if (go.name == "btn0") {
			if (mSide == 0) {
				if (btnInfo0[1].gameObject.activeSelf && btnInfo0[2].gameObject.activeSelf) {
					arr.Add (99);
				} else {
					arr.Add (mDirCode);
				}
			} else {
				if (btnInfo0[1].gameObject.activeSelf && btnInfo0[2].gameObject.activeSelf) {
					arr.Add (mDirCode);
				} else {
					arr.Add (99);
				}
			}
			arr.Add (mSide);
		} else if (go.name == "btn1") {
			arr.Add (mDirCode);
			arr.Add (mSide);
		} else if (go.name == "btn2") {
			arr.Add (mDirCode);
			arr.Add (2);
		}
		UIMgrMenu.Instance.AddPopUp (Common.UI_ID.POPUP_TROOPS_DETAIL, string.Empty, string.Empty, arr, null);
	}
}
