/*
 * Popup that lists one side's troops for a single direction of a battle, showing each march's
 * total and each unit's count after and before the fight, plus its losses. Start passes mParam3 to
 * SetData. SetData reads side, troop arrays, direction, troop type and an optional tile type from
 * it and builds a title. It then walks a pair of before and after troop arrays and clones header,
 * unit and loss rows under the scroll view's UITable. Entries and units are matched by position,
 * so the before and after arrays must list the same marches and units in the same order.
 */
using UnityEngine;
using Boomlagoon.JSON;

public class UIPopUpTroopsDetail : UIPopUpRoot {
	
	/// <summary>
	/// Raw parameter array kept by SetData: [0] side, [1] troops, [2] direction, [3] troop type,
	/// and an optional [4] tile type.
	/// </summary>
	public JSONArray mData;
	
	/// <summary>
	/// goHead1 and goHead2 are cloned as a pair each time a new march ID starts: goHead1 shows the
	/// march name and its after/before total, and goHead2 is a second heading whose label key
	/// depends on the troop type.
	/// </summary>
	public GameObject goHead1;
	public GameObject goHead2;
	/// <summary>
	/// goItem1 is cloned once for each unit with a nonzero count, and goItem3 is cloned right after
	/// it as that unit's loss row.
	/// </summary>
	public GameObject goItem1;
	public GameObject goItem2;
	public GameObject goItem3;
	public GameObject goPanelTroopInBattleReport;
	
	/// <summary>
	/// When mParam3 is null, SetData never runs, so neither the title nor any rows are built.
	/// </summary>
	void Start () {
		if(mParam3 != null) {
			SetData(mParam3);	
		}	
	}
	
	void Update () {
	}
	
	public void SetData(JSONArray data) {
		mData = data;

		Debug.Log(mData);
		int side = mData[0].Int;
		// Index 0 of troops is used as the after state and index 1, when present, as the before
		// state.
		JSONArray troops = mData[1].Array;
		Debug.Log(troops);
		int direction = mData[2].Int;
		int troopType = mData[3].Int;
		Common.TILE_TYPE tileType = Common.TILE_TYPE.empty;
		
		// The tile type is optional; with only four entries it stays TILE_TYPE.empty.
		if(mData.Length > 4) {
			tileType = (Common.TILE_TYPE)mData[4].Int;
		}
		
		string title = string.Empty;
		if(side == 0) {
			title = Localization.Get("2581");
		} else {
			title = Localization.Get("2582");
		}
		
		// firstTroop is the first march entry of the before data for this troop type, and its
		// march ID picks the title suffix.
		JSONArray firstTroop = null;
		if(troops[1].Array != null) {
			firstTroop = troops[1].Array[troopType].Array[0].Array;
			Debug.Log("firstTroop " + firstTroop);
		}
		
		long firstMarchID = 0;
		if(firstTroop != null) {
			firstMarchID = firstTroop[0].Long;	
		}
		
		// A nonzero first march ID, or no before data at all, gives suffix 585 on any tile. Only a
		// first march ID of 0 leads on to the other suffixes. Direction 99 adds 292 alone. Any
		// other direction adds a direction word, then 337 for troop type 2 or 2180 for other
		// types. On sanctuary or sanctuary-tower tiles, those two cases add no suffix.
		if(firstMarchID != 0 || firstTroop == null) {
			title += " [" + Localization.Get("585") + "]";
		} else if(direction == 99) {
			if(!Common.isSanctuary(tileType) && !Common.isSanctuaryTower(tileType)) {
				title += " [" + Localization.Get("292") + "]";
			}
		} else {
			if(!Common.isSanctuary(tileType) && !Common.isSanctuaryTower(tileType)) {
				switch((Common.DIRECTION_CODE)direction) {
				case Common.DIRECTION_CODE.EAST:
					title += " [" + Localization.Get("551") + " ";
					break;
				case Common.DIRECTION_CODE.WEST:
					title += " [" + Localization.Get("552") + " ";
					break;
				case Common.DIRECTION_CODE.SOUTH:
					title += " [" + Localization.Get("553") + " ";
					break;
				case Common.DIRECTION_CODE.NORTH:
					title += " [" + Localization.Get("554") + " ";
					break;				
				}
				
				if(troopType == 2) {
					title += Localization.Get("337") + "]";
				} else {
					title += Localization.Get("2180") + "]";
				}
			}
		}
		
		UILabel labelTitle = Common.FindChildObject(gameObject
																, new string[] {"sprFrame", "banner", "labelTitle"}).GetComponent<UILabel>();
		labelTitle.text = title;
				
		// side == 0 : 내꺼, side = 1 : 상대방꺼
		JSONArray tmpTroops = new JSONArray();
		string troopString = string.Empty;
		string direString = string.Empty;
		string numberString = string.Empty;
		
		// Order matters here: the loops pair element i (before) with element i+1 (after), so the
		// troops[1] entry must be added first. Without troops[1] the after entries stand for both.
		if(troops[1].Array != null) {
			tmpTroops.Add(troops[1].Array[troopType].Array);	
		} else {
			tmpTroops.Add(troops[0].Array[troopType].Array);
		}
		tmpTroops.Add(troops[0].Array[troopType].Array);
		
		Debug.Log("troops " + tmpTroops);

		// All rows are parented to the Table under sprFrame/Scroll View, and the table lays them
		// out in the order they are created.
		UITable tbl = Common.FindChildObject(gameObject
																, new string[] {"sprFrame", "Scroll View", "Table"}).GetComponent<UITable>();
		
		{
			JSONArray jsonNewArray = tmpTroops;
			UITable newUITable = tbl;

			// -1 marks that no march has been seen yet; each entry's march ID is compared with it
			// to find where one march's entries end.
			long prevMarchID = -1;
			
			int totalBefore = 0;
			int totalAfter = 0;
			
			// tmpTroops holds exactly two arrays, so this loop body runs once, with i = 0 (before)
			// and i+1 = 1 (after).
			for(int i=0; i<jsonNewArray.Length; i+=2) {
				JSONArray oldTroop = jsonNewArray[i].Array;
				JSONArray newTroop = jsonNewArray[i+1].Array;;
				
				Debug.Log("oldTroop " + oldTroop);
				Debug.Log("newTroop " + newTroop);
				
				for(int j=0; j<oldTroop.Length; j++) {
					JSONArray oldTroopDetail = oldTroop[j].Array;
					JSONArray newTroopDetail = newTroop[j].Array;
					
					// Only entries whose direction field (index 4 of the after entry) equals the
					// requested direction count toward the totals.
					if(newTroopDetail[4].Int != direction) {
						continue;	
					}
					
					// The first matching march ID is remembered, and the first later entry with a
					// different ID ends the scan, so totalBefore and totalAfter cover only the
					// first march.
					if(oldTroopDetail[0].Long != prevMarchID) {
						if(prevMarchID != -1) {
							prevMarchID = oldTroopDetail[0].Long;
							break;
						} else {
							prevMarchID = oldTroopDetail[0].Long;
						}
					}
					
					// Index 1 of each entry is a list of unit pairs, with the unit ID at index 0
					// and the count at index 1; before and after pairs are matched by position k.
					for(int k=0; k<oldTroopDetail[1].Array.Length; k++) {
						JSONArray troop1 = oldTroopDetail[1].Array[k].Array;
						JSONArray troop2 = newTroopDetail[1].Array[k].Array;
						totalBefore += troop1[1].Int;
						totalAfter += troop2[1].Int;	
					}
				}
			}
				
			// Reset so that the display pass below starts a new header for its first march.
			prevMarchID = -1;
			
			for(int i=0; i<jsonNewArray.Length; i+=2) {
				JSONArray oldTroop = jsonNewArray[i].Array;
				JSONArray newTroop = jsonNewArray[i+1].Array;
					
				for(int j=0; j<oldTroop.Length; j++) {
					JSONArray oldTroopDetail = oldTroop[j].Array;
					JSONArray newTroopDetail = newTroop[j].Array;
					
					Debug.Log("troop11 " + oldTroopDetail);
					Debug.Log("troop22 " + newTroopDetail);
					
					Debug.Log(newTroopDetail[4].Int + " != " + direction);
					// Entries for other directions are skipped, except that on sanctuary or
					// sanctuary-tower tiles entries with direction 2 are also shown. Example: with
					// requested direction 1, a sanctuary tile shows entries with direction 1 or 2,
					// while any other tile shows only direction 1.
					if(newTroopDetail[4].Int != direction) {
						if(Common.isSanctuary(tileType) || Common.isSanctuaryTower(tileType)) {
							if(newTroopDetail[4].Int != 2) {
								continue;	
							}
						} else {
							continue;	
						}
					}
					
					Debug.Log("prevMarchID " + prevMarchID);
					// A new march ID starts a new group. Two header rows are cloned, inset 20
					// pixels from the popup's left and right edges, and then filled from a name
					// field if an entry has one.
					if(oldTroopDetail[0].Long != prevMarchID) {
						prevMarchID = oldTroopDetail[0].Long;
						GameObject goMarchHead = Instantiate(goHead1);
						GameObject goSecondHead = Instantiate(goHead2);
						
						goMarchHead.transform.SetParent(newUITable.transform, false);
						goSecondHead.transform.SetParent(newUITable.transform, false);
						
						goMarchHead.GetComponent<UIWidget>().leftAnchor.target = gameObject.transform;
						goMarchHead.GetComponent<UIWidget>().rightAnchor.target = gameObject.transform;
						goMarchHead.GetComponent<UIWidget>().leftAnchor.absolute = 20;
						goMarchHead.GetComponent<UIWidget>().rightAnchor.absolute = -20;
						
						goSecondHead.GetComponent<UIWidget>().leftAnchor.target = gameObject.transform;
						goSecondHead.GetComponent<UIWidget>().rightAnchor.target = gameObject.transform;
						goSecondHead.GetComponent<UIWidget>().leftAnchor.absolute = 20;
						goSecondHead.GetComponent<UIWidget>().rightAnchor.absolute = -20;
						
						
						// A name at index 2 of the before entry takes precedence, with key 2590
						// for troop type 2 and 2589 otherwise. If only the after entry has a name,
						// that name is used. When neither entry has three fields, both headers
						// keep their prefab text.
						if(oldTroopDetail.Length >= 3) {
							UILabel lblName = Common.FindChildObject(goMarchHead, "lblName").GetComponent<UILabel>();
							
							if(troopType == 2) {
								lblName.text = Common.ConvertLocal("2590", new string[] {oldTroopDetail[2].Str});
							} else {
								lblName.text = Common.ConvertLocal("2589", new string[] {oldTroopDetail[2].Str});	
							}
							
							UILocalize lblSecondName = Common.FindChildObject(goSecondHead, "lblName").GetComponent<UILocalize>();
							if(troopType == 2) {
								lblSecondName.SetKey("3422");
							} else {
								lblSecondName.SetKey("334");
							}
							
							// The header total sums every entry with this march ID across the
							// before/after pair, whatever its direction, and is shown as
							// after/before. Example: units of 500 and 300 before and 450 and 300
							// after give "750/800".
							long sumBefore = 0;
							long sumAfter = 0;
							for(int k=0; k<jsonNewArray.Length; k+=2) {
								JSONArray troop1set = jsonNewArray[k].Array;
								JSONArray troop2set = jsonNewArray[k+1].Array;;	
				
								for(int l=0; l<troop1set.Length; l++) {
									JSONArray troop1 = troop1set[l].Array;
									JSONArray troop2 = troop2set[l].Array;;
									
									if(troop1[0].Long == prevMarchID) {
										
										for(int m=0; m<troop1[1].Array.Length; m++) {
											
											long beforeTroop = troop1[1].Array[m].Array[1].Long;
											long afterTroop = troop2[1].Array[m].Array[1].Long;
											
											sumBefore += beforeTroop;
											sumAfter += afterTroop;
										}
									}
								}	
							}
							
							UILabel lblCount = Common.FindChildObject(goMarchHead, "lblValue").GetComponent<UILabel>();
							
							lblCount.text = Common.ConvertCommaNumber(sumAfter) + "/" + Common.ConvertCommaNumber(sumBefore);
							
						} else if(newTroopDetail.Length >= 3) {
							// This branch fills only the march header, and it uses key 2589 even
							// for troop type 2. The second header keeps the label from its prefab.
							UILabel lblName = Common.FindChildObject(goMarchHead, "lblName").GetComponent<UILabel>();
							
							lblName.text = Common.ConvertLocal("2589", new string[] {newTroopDetail[2].Str});
							
							
							
							
							
							long sumBefore = 0;
							long sumAfter = 0;
							for(int k=0; k<jsonNewArray.Length; k+=2) {
								JSONArray troop1set = jsonNewArray[k].Array;
								JSONArray troop2set = jsonNewArray[k+1].Array;;	
				
								for(int l=0; l<troop1set.Length; l++) {
									JSONArray troop1 = troop1set[l].Array;
									JSONArray troop2 = troop2set[l].Array;;
									
									if(troop1[0].Long == prevMarchID) {
										
										for(int m=0; m<troop1[1].Array.Length; m++) {
											
											long beforeTroop = troop1[1].Array[m].Array[1].Long;
											long afterTroop = troop2[1].Array[m].Array[1].Long;
											
											sumBefore += beforeTroop;
											sumAfter += afterTroop;
										}
									}
								}	
							}
							
							UILabel lblCount = Common.FindChildObject(goMarchHead, "lblValue").GetComponent<UILabel>();
							lblCount.text = Common.ConvertCommaNumber(sumAfter) + "/" + Common.ConvertCommaNumber(sumBefore);
							
						}
					}
					
					// One unit row and one loss row are added per unit, in that order, so the
					// table shows them as pairs under the march headers.
					for(int k=0; k<oldTroopDetail[1].Array.Length; k++) {
						JSONArray troop1 = oldTroopDetail[1].Array[k].Array;
						JSONArray troop2 = newTroopDetail[1].Array[k].Array;
						
						Debug.Log("troop1 " + troop1);
						Debug.Log("troop2 " + troop2);
						
						Debug.Log(troop2[1].Int + string.Empty + troop1[1].Int);
						// A unit with zero soldiers both before and after gets no rows at all.
						if(troop2[1].Int == 0 && troop1[1].Int == 0) {
							continue;	
						}
						
						GameObject go = Instantiate(goItem1);
						
						UILabel lblName = Common.FindChildObject(go, "lblName").GetComponent<UILabel>();
						UILabel lblCount = Common.FindChildObject(go, "lblValue0").GetComponent<UILabel>();
						
						// The unit ID at index 0 of the pair is resolved through ScriptManager to
						// get the unit's localized name.
						JSONObject unit = ScriptManager.sInstance.GetUnit(troop1[0].Int);
						
						lblName.text = Localization.Get(unit["Name_code"].Str);
						// Shown as after/before, the same format as the header total.
						lblCount.text = Common.ConvertCommaNumber(troop2[1].Long) + "/" + Common.ConvertCommaNumber(troop1[1].Long);
						
						go.transform.SetParent(newUITable.transform, false);
						
						go.GetComponent<UIWidget>().leftAnchor.target = gameObject.transform;
						go.GetComponent<UIWidget>().rightAnchor.target = gameObject.transform;
						// Unit rows span the popup's full width, unlike the headers, which are
						// inset by 20 pixels.
						go.GetComponent<UIWidget>().leftAnchor.absolute = 0;
						go.GetComponent<UIWidget>().rightAnchor.absolute = 0;
						
					
						GameObject goLossRow = Instantiate(goItem3);
						goLossRow.transform.SetParent(newUITable.transform, false);
						
						goLossRow.GetComponent<UIWidget>().leftAnchor.target = gameObject.transform;
						goLossRow.GetComponent<UIWidget>().rightAnchor.target = gameObject.transform;
						// The loss row's left edge sits at 60% of the popup width.
						goLossRow.GetComponent<UIWidget>().leftAnchor.relative = 0.6f;
						goLossRow.GetComponent<UIWidget>().rightAnchor.absolute = 0;
						
						// Color components are given on a 0–255 scale and divided by colorMax to
						// get Unity's 0–1 range. 127/255 ≈ 0.498 gives mid grey, and 255/255 = 1
						// gives full red.
						float colorMax = 255;
						
						// Troop type 2 shows a single loss figure, before minus after, and hides
						// the wounded cell item4.
						if(troopType == 2) {
							Common.FindChildObject(goLossRow, "lblTitle").GetComponent<UILabel>().text = Localization.Get("3423");
							Common.FindChildObject(goLossRow, "lblName").GetComponent<UILabel>().text = Common.ConvertCommaNumber(troop1[1].Int - troop2[1].Int);
							
							Common.FindChildObject(goLossRow, "lblName").GetComponent<UILabel>().color = new Color(127.0f / colorMax, 127.0f / colorMax, 127.0f / colorMax);
							Common.FindChildObject(goLossRow, "item4").SetActive(false);
						} else {
							// 기존 트룹 - 리내포 - 부상병
							long before = troop1[1].Long;
							long after = troop2[1].Long;
							long wounded = 0;
							
							// If reading index 3 of the after pair throws, wounded falls back to
							// 0, and every missing soldier is then counted as lost.
							try {
								wounded = troop2[3].Long;
							} catch {
								wounded = 0;
							}
							
							// Example: 500 before, 450 after and 30 wounded give lost = 20, and
							// the wounded cell then shows 30 in red.
							long lost = (before - after - wounded);
							
							Common.FindChildObject(goLossRow, "lblTitle").GetComponent<UILabel>().text = Localization.Get("4415");
							Common.FindChildObject(goLossRow, "lblName").GetComponent<UILabel>().text = Common.ConvertCommaNumber(lost);
							
							Common.FindChildObject(goLossRow, "lblName").GetComponent<UILabel>().color = new Color(127.0f / colorMax, 127.0f / colorMax, 127.0f / colorMax);
							
							GameObject goWounded = Common.FindChildObject(goLossRow, "item4");
							
							// The wounded cell inside the loss row is re-anchored to span from 26%
							// to 63.7% of the popup width.
							goWounded.GetComponent<UIWidget>().leftAnchor.target = gameObject.transform;
							goWounded.GetComponent<UIWidget>().rightAnchor.target = gameObject.transform;
							goWounded.GetComponent<UIWidget>().leftAnchor.relative = 0.26f;
							goWounded.GetComponent<UIWidget>().rightAnchor.relative = 0.637f;
							
							Common.FindChildObject(goWounded, "lblTitle").GetComponent<UILabel>().text = Localization.Get("4416");
							Common.FindChildObject(goWounded, "lblName").GetComponent<UILabel>().text = Common.ConvertCommaNumber(wounded);
							
							Common.FindChildObject(goWounded, "lblName").GetComponent<UILabel>().color = new Color(255.0f / colorMax, 0.0f, 0.0f);
						}
					}
				}
			}
			
			// Reposition lays out every row added above in creation order; newUITable and tbl
			// refer to the same table.
			newUITable.Reposition();
			tbl.Reposition();
		}
	}
	
	/// <summary>
	/// Button handler that closes the popup through the base class's OnClose.
	/// </summary>
	public void OnClickClose() {
		OnClose();
	}
}
