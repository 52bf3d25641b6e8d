/*
 * Fills a resource-support mail report from a mail JSONArray. It takes the coordinates from entry
 * 9 and the Unix time from entry 3. From the entry 5 payload it reads two shogun code/name pairs
 * and a list of resource amounts. SetData is the only entry point.
 */
using UnityEngine;
using System;
using Boomlagoon.JSON;

public class ControlPanelMailResourceSupportReport : MonoBehaviour 
{
	private JSONArray dbMail = null;
	private JSONArray mCurrentTroops = null;
	
	// 獲得資源
	public GameObject panelLoot;
	public UILabel lblTime;
	public UILabel lblResult;
	public UILabel lblLocation;
	
	public ShogunIconCard[] iconShogun;
	public UILabel[] lblShogunName;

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
		// 默認讀取的數據 = dbMail
		dbMail = data;
		JSONArray dataArray = dbMail[5].Array;
		
		// 來源
		string fromLocal = dbMail[1].Str;
		JSONArray fromArray = dbMail[9].Array;
		fromLocal = Common.ConvertLocal(fromLocal, fromArray);
		
		lblLocation.text = Common.ConvertLocation(fromArray[0].Int, fromArray[1].Int, fromArray[2].Int);
		// 時間
		GameObject go = this.gameObject;
		
		double tz = TimeZoneInfo.Local.GetUtcOffset(DateTime.Now).TotalSeconds;
		DateTime dt = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
		dt = dt.AddSeconds(dbMail[3].Long + tz);
		lblTime.text = dt.ToString("yyyy/MM/dd HH:mm:ss");
		
		// The payload is laid out as [code0, name0, code1, name1, resources], so i*2 and i*2+1
		// pick each pair. For example, i=1 reads entries 2 and 3.
		for(int i=0; i<2; ++i)
		{
			iconShogun[i].SetShogunCode(dataArray[i*2].Int);
			lblShogunName[i].text = dataArray[i*2+1].Str;
		}

		// 獲得的資源
		for (int i = 0; i < 6; ++i)
		{
			UILabel lbl = Common.FindChildObject(panelLoot, "lblRes" + i).GetComponent<UILabel>();
			// Amounts are always prefixed "+ ", and dataArray[4] must hold at least six values.
			lbl.text="+ " + Common.ConvertResource(dataArray[4].Array[i].Int);
		}
	}
}
