/*
 * Fills a battle report mail panel with the time, location, result, each side's leader, troop and
 * trap counts, power loss and looted resources. Mail record [5] holds the winner side and the
 * report array. SetData also stores the troop payload that OnClickTroopsDetail passes to the
 * troops-detail popup, so SetData must run first. When isBigLose is true, only the time, location,
 * leaders and loser stamp are filled; the result, trap name, counts, power and loot labels are
 * left as they were.
 */
using Boomlagoon.JSON;
using System;
using UnityEngine;

public class ControlPanelMailBattleReport : MonoBehaviour {
	JSONArray dbMail;
	JSONArray mCurrentTroops;
	public GameObject panelLoot;
	public UILabel lblTime;
	public UILabel lblResult;
	public UILabel lblLocation;
	public ShogunIconCard[] iconShogun;
	public UILabel[] lblShogunName;
	public UILabel[] lblTotalTroops;
	public UILabel[] lblLoseTroops;
	public UILabel[] lblLiveTroops;
	public UILabel[] lblTotalTraps;
	public UILabel[] lblLoseTraps;
	public UILabel[] lblLiveTraps;
	public UILabel[] lblPower;

	public UILabel lblNameTraps;

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {

	}

	public void SetData(JSONArray data, bool isBigLose = false) {

		dbMail = data;
		JSONArray sendInfo = dbMail[5].Array;
		string titleKey = dbMail[1].Str;
		JSONArray titlePar = dbMail [8].Array;
		titleKey = Common.ConvertLocal (titleKey, titlePar);
		// The location comes from the first three title parameters.
		lblLocation.text = Common.ConvertLocation (titlePar [0].Int, titlePar [1].Int, titlePar [2].Int);

		int winnerSide = sendInfo[0].Int;//몇번째 배열이 승자인가
		JSONArray sendArray = sendInfo [1].Array;

		// The offset comes from the local time zone at the current time; for example, UTC+9 adds
		// 32400 seconds to the epoch time.
		double timezone = TimeZoneInfo.Local.GetUtcOffset(DateTime.Now).TotalSeconds;
		DateTime dateTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
		dateTime = dateTime.AddSeconds(dbMail[3].Long + timezone);
		lblTime.text = dateTime.ToString("yyyy/MM/dd HH:mm:ss");

		//승패표시와 보상표시는 아군일 경우에만
		int belongedSide = sendArray[0].Int;
		int pCount = 0;
		int trapsDir = 0;
		//자신이 승자일 경우
		if (sendArray.Length >= 11) {
			pCount = sendArray [10].Int;
		}
		//영지벽 방향코드 추가
		if (sendArray.Length >= 12) {
			trapsDir = sendArray [11].Int;
		}
		// A direction missing from the report stays 0 for a side other than 0.
		mCurrentTroops = new JSONArray { 0, new JSONArray { sendArray [3], sendArray [4] }, belongedSide == 0 ? 99 : trapsDir, belongedSide };
		if (!isBigLose) {
			lblNameTraps.text = Localization.Get ("1044");
			// A direction code outside these four cases keeps the plain trap name.
			switch ((Common.DIRECTION_CODE)trapsDir) {
			case Common.DIRECTION_CODE.EAST:
				lblNameTraps.text = Localization.Get ("551") + " " + Localization.Get ("1044");
				break;
			case Common.DIRECTION_CODE.WEST:
				lblNameTraps.text = Localization.Get ("552") + " " + Localization.Get ("1044");
				break;
			case Common.DIRECTION_CODE.SOUTH:
				lblNameTraps.text = Localization.Get ("553") + " " + Localization.Get ("1044");
				break;
			case Common.DIRECTION_CODE.NORTH:
				lblNameTraps.text = Localization.Get ("554") + " " + Localization.Get ("1044");
				break;
			}
			//승패 표시와 보상표시
			if (winnerSide == belongedSide) {
				if (pCount == 0) {
					lblResult.text = Localization.Get ("942");
				} else {
					lblResult.text = Localization.Get("2579");
				}
				lblResult.color = new Color32 (0, 190, 0, 255);
			} else {
				if (pCount == 0) {
					lblResult.text = Localization.Get ("943");
				} else {
					lblResult.text = Localization.Get("2580");
				}
				lblResult.color = new Color32 (190, 0, 0, 255);
			}
		}
	
		for (int i = 0; i < 2; i++) {
			//for 2가 아군쪽 정보

			//자신이 승리자가 아닐 경우, 왼쪽에는 승리자가 오른쪽에는 패배자가 오도록
			int side = i;
			int dPower = 0;
			// When side 1 won, the columns swap, so the winner always appears in display column 0.
			if (winnerSide != 0) {
				side = 1 - i;
			}

			//패배자에게는 패배 스탬프를 찍음
			if (winnerSide != i) {
				Common.FindChildObject(iconShogun[side].gameObject, "imgLost").SetActive (true);
			}

			//각각의 side인 chief
			if (i == winnerSide) {
				iconShogun[side].SetShogunCode(sendArray[8].Int);//8번 0,1이 리더의 code이다.
				lblShogunName[side].text = sendArray[9].Str;
			}
			else {
				iconShogun [side].SetShogunCode (sendArray [5].Int);//5번 0,1이 리더의 code이다.
				lblShogunName [side].text = sendArray [2].Str;
			}

			if (!isBigLose) {
				//side별 공격 부대
				JSONArray arrayItem = sendArray [4].Array [i].Array;
				//side별 losss!!
				JSONArray arrayItemLeft = sendArray [3].Array [i].Array;

				int total = 0;
				int lose = 0;
				int live = 0;

				// Sent and remaining counts are read at the same positions, so both arrays must
				// have the same shape; power loss is each unit's Power times the units lost.
				// Example: 100 sent, 60 left and Power 5 give lose 40 and dPower 200.
				for (int j = 0; j < arrayItem.Length; j++) {
					JSONArray itemInfo = arrayItem [j].Array [1].Array;//client api가 이상함 [1]이 실제유닛[1].Int가 숫자
					JSONArray itemInfoLeft = arrayItemLeft [j].Array [1].Array;//client api가 이상함
					if (itemInfo != null) {
						for(int k=0;k<itemInfo.Length;k++) {
							total += itemInfo[k].Array[1].Int;
							live += itemInfoLeft[k].Array[1].Int;
                                                       
							JSONObject unitData = ScriptManager.sInstance.GetUnit(itemInfo[k].Array[0].Int);
							dPower += unitData["Power"].Int * (itemInfo[k].Array[1].Int-itemInfoLeft[k].Array[1].Int);
						}
					}
				}
				lose = total - live;
				lblTotalTroops[side].text = Common.ConvertCommaNumber(total);
				lblLoseTroops [side].text = Common.ConvertCommaNumber(lose);
				lblLiveTroops [side].text = Common.ConvertCommaNumber(live);

                // Traps are read only for data index 1, from entry 2 of both arrays, and add
                // nothing to the power loss; index 0 shows zeros.
                if ( i==1 ) {
					arrayItem = sendArray [4].Array [2].Array;
					arrayItemLeft = sendArray [3].Array [2].Array;

					total = 0;
					lose = 0;
					live = 0;

					for (int j = 0; j < arrayItem.Length; j++) {
						JSONArray itemInfo = arrayItem [j].Array [1].Array;//client api가 이상함 [1]이 실제유닛
						JSONArray itemInfoLeft = arrayItemLeft [j].Array [1].Array;//client api가 이 상함
						if (itemInfo != null) {
							for(int k=0;k<itemInfo.Length;k++) {
								total += itemInfo[k].Array[1].Int;
								live += itemInfoLeft[k].Array[1].Int;
							}
						}
					}
					lose = total - live;

					lblTotalTraps[side].text = Common.ConvertCommaNumber(total);
					lblLoseTraps [side].text = Common.ConvertCommaNumber(lose);
					lblLiveTraps [side].text = Common.ConvertCommaNumber(live);
				}
				else {
					//else일 경우 unit의 이미지가 아니고 꼭 타운일 경우에는 있다고 가정
					lblTotalTraps [side].text = "0";
					lblLoseTraps [side].text = "0";
					lblLiveTraps [side].text = "0";
				}
				// The power loss is shown with a minus sign; zero shows as "0".
				if (dPower > 0) {
					lblPower [side].text = "-" + Common.ConvertCommaNumber (dPower);
				} else {
					lblPower [side].text = "0";
				}
			}
		}
		//보상 주기
		if (!isBigLose) {
			// For own side 0, loot shows plus on a win by side 0 and minus otherwise; any other
			// own side shows "0" for all six resources.
			if (belongedSide == 0) {
				for (int i = 0; i < 6; i++) {
					UILabel loot = Common.FindChildObject(panelLoot, "lblRes" + i).GetComponent<UILabel>();
					//보상 주기
					if (winnerSide == 0) {
						loot.text = "+" + Common.ConvertResource (sendArray [6].Array [i].Int);
					} else {
						loot.text = "-" + Common.ConvertResource (sendArray [6].Array [i].Int);
					}
				}
			} else {
				//자신이 승자가 아닌 경우
				for (int i = 0; i < 6; i++) {
					UILabel loot = Common.FindChildObject (panelLoot, "lblRes" + i).GetComponent<UILabel> ();
					loot.text = "0";
				}
			}
		}
	}

	public void OnClickBoosterDetail() {
	}

	public void OnClickTroopsDetail() {
		// The popup takes [own side, [remaining, sent], direction (99: marches), troop side].
		UIMgrMenu.Instance.AddPopUp(Common.UI_ID.POPUP_TROOPS_DETAIL, string.Empty, string.Empty, mCurrentTroops, null);
	}
}
