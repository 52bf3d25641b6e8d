/*
 * Fills a collect-report mail view from a mail record given as a JSONArray. Entries 1 and 9 give
 * the source name and coordinate triple, and entry 3 gives a Unix time in seconds. Entry 5 is a
 * nested array holding a sign flag, a resource type, a tile level and the loot amounts. SetData is
 * the only entry point and reads child labels lblRes0 to lblRes6 under panelLoot.
 */
using UnityEngine;
using System;
using Boomlagoon.JSON;

public class ControlPanelMailCollectReport : MonoBehaviour 
{
	private JSONArray dbMail = null;
	
	// 获得资源
	public GameObject panelLoot;
	public UILabel lblTime;
	public UILabel lblLocation;
	public UISprite sprResourceObj;
	public UILabel lblResourceObjName;	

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
		// 默认读取的数据 = dbMail
		dbMail = data;
			
		JSONArray resArray = dbMail[5].Array;
		
		// 来源
		string fromLocal = dbMail[1].Str;
		JSONArray fromArray = dbMail[9].Array;
		fromLocal = Common.ConvertLocal(fromLocal, fromArray);
			
		lblLocation.text = Common.ConvertLocation(fromArray[0].Int, fromArray[1].Int, fromArray[2].Int);

		// 时间
		GameObject go = this.gameObject;
		// The sign flag selects "+ " when it is 0 and "- " for any other value, for every loot
		// line below.
		int sign = resArray[0].Int;
		
		// Adds the local UTC offset in seconds to the epoch seconds, so the Utc-kind DateTime
		// prints local clock time. For example, timestamp 0 with a +8h offset (28800 s) shows
		// 1970/01/01 08:00:00.
		double tz = TimeZoneInfo.Local.GetUtcOffset(DateTime.Now).TotalSeconds;
		DateTime dt = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
		dt = dt.AddSeconds(dbMail[3].Long + tz);
		lblTime.text = dt.ToString("yyyy/MM/dd HH:mm:ss");
		
		// 获得资源
		int resource_type = resArray[1].Int;
		int resource_tile_lv = resArray[2].Int;
		JSONArray lootArray = resArray[3].Array;
		
		// The sprite name is built straight from the numeric type, so type 5 gives "icon_5".
		sprResourceObj.spriteName = "icon_" + resource_type;
		
		// Each of the seven resource tile types has its own localization key. Any other type
		// leaves lblResourceObjName with its previous text.
		switch((Common.TILE_TYPE)resource_type)
		{
		case Common.TILE_TYPE.resource_1:
			lblResourceObjName.text = Localization.Get("1863") + " Lv." + resource_tile_lv;
			break;
		case Common.TILE_TYPE.resource_2:
			lblResourceObjName.text = Localization.Get("1864") + " Lv." + resource_tile_lv;
			break;
		case Common.TILE_TYPE.resource_3:
			lblResourceObjName.text = Localization.Get("1865") + " Lv." + resource_tile_lv;
			break;
		case Common.TILE_TYPE.resource_4:
			lblResourceObjName.text = Localization.Get("1866") + " Lv." + resource_tile_lv;
			break;
		case Common.TILE_TYPE.resource_5:
			lblResourceObjName.text = Localization.Get("1867") + " Lv." + resource_tile_lv;
			break;
		case Common.TILE_TYPE.resource_6:
			lblResourceObjName.text = Localization.Get("1868") + " Lv." + resource_tile_lv;
			break;
		case Common.TILE_TYPE.resource_7:
			lblResourceObjName.text = Localization.Get("1869") + " Lv." + resource_tile_lv;
			break;
		}
		// The count is fixed at seven, so lootArray needs at least seven entries. Label lblRes{i}
		// shows lootArray[i].
		for (int i = 0; i < 7; ++i)
		{
			UILabel lbl = Common.FindChildObject(panelLoot, "lblRes" + i).GetComponent<UILabel>();
			if(sign == 0)
			{
				lbl.text = "+ " + Common.ConvertResource(lootArray[i].Int);
			}
			else
			{
				lbl.text = "- " + Common.ConvertResource(lootArray[i].Int);
			}
		}
	}
}
