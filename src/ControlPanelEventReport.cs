/*
 * Fills an event-reward mail panel from a mail record. It prints the send time in local time,
 * hands an optional event item list to itemEvent, shows either points or a ranking, and builds one
 * reward row per item. [3] holds the send time as Unix seconds and [5] holds the payload. Rows are
 * instantiated under the panel's child named Table. The panel height starts at 140 and grows by
 * 100 per row, and then the table is repositioned.
 */
using Boomlagoon.JSON;
using UnityEngine;
public class ControlPanelEventReport : MonoBehaviour {

    JSONArray dbMail;

    public UILabel lblTime;
    public ControlItemEvent itemEvent;
    public UILocalize locType1;
    public UILocalize locType2;
    public UILabel lblValue;
    public GameObject goPanelEventPointReward;
    public GameObject goItemEventPointRewardEach;
    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void SetData(JSONArray data)
    {
        dbMail = data;

        string title = Common.ConvertLocal(dbMail[1].Str, dbMail[8].Array);
        string normalMessage = Common.ConvertLocal(dbMail[2].Str, dbMail[9].Array);
        string politicMessage = Common.ConvertLocal(dbMail[2].Str, dbMail[9].Array);


        // The offset is the gap between the local and universal forms of the current time, for
        // example 32400 seconds at UTC+9; adding it to the epoch seconds makes the UTC-kind
        // DateTime print local clock time.
        double timezone = (System.DateTime.Now.ToLocalTime() - System.DateTime.Now.ToUniversalTime()).TotalSeconds;
        System.DateTime dateTime = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
        dateTime = dateTime.AddSeconds(dbMail[3].Long + timezone);
        lblTime.text = dateTime.ToString("yyyy/MM/dd HH:mm:ss");

        JSONArray sendingMessage = dbMail[5].Array;
        GameObject panelLoot = gameObject;

        // Payload: [0] is the reward list of [code, count] pairs, the optional [1] is the event
        // item list, [2] is points and [3] is ranking; a shorter payload skips the missing parts.
        JSONArray itemList = sendingMessage[0].Array;
        JSONArray itemEventList =null;
        if (sendingMessage.Length >= 2)
        {
            itemEventList = sendingMessage[1].Array;
            itemEvent.SetData(itemEventList);
        }
        int iPoint = 0;
        int iRanking = 0;
        if (sendingMessage.Length >= 3)
        {
            iPoint = sendingMessage[2].Int;
            if (iPoint != 0)
            {
                locType1.SetKey("2631");
                locType2.SetKey("2633");
                lblValue.text = Common.ConvertCommaNumber(iPoint);
            }
        }
        // A nonzero ranking is handled after points, so it overwrites the label keys and value set
        // for points; ranks 1 to 3 each get their own suffix key, and all higher ranks share one.
        if (sendingMessage.Length >= 4)
        {
            iRanking = sendingMessage[3].Int;
            if (iRanking != 0)
            {
                locType1.SetKey("2630");
                locType2.SetKey("2634");
                
                if (iRanking == 1)
                    lblValue.text = iRanking + Localization.Get("3234");
                else if (iRanking == 2)
                    lblValue.text = iRanking + Localization.Get("3235");
                else if (iRanking == 3)
                    lblValue.text = iRanking + Localization.Get("3236");
                else
                    lblValue.text = iRanking + Localization.Get("3237");
            }
        }

        GameObject panelEventPointReward = goPanelEventPointReward;
        // Each call first sets the panel height back to the 140 base before adding the row
        // heights.
        panelEventPointReward.GetComponent<UIWidget>().height = 140;
        UITable table = Common.FindChildObject(panelEventPointReward, "Table").GetComponent<UITable>();
       
        for (int i = 0; i < itemList.Length; i++)
        {
            JSONArray item = itemList[i].Array;
            int itemCode = item[0].Int;
            int itemCount = item[1].Int;
            // A zero item code ends the list, and entries after it are not shown.
            if (itemCode == 0)
                break;

            panelEventPointReward.GetComponent<UIWidget>().height += 100;
            // 아이콘표시
            JSONObject itemData = ScriptManager.sInstance.GetItem(itemCode);
            GameObject itemObject = Instantiate(goItemEventPointRewardEach);
            ControlItemConsumable iconView = Common.FindChildObject(itemObject, "panelConsumableItem").GetComponent<ControlItemConsumable>();
            iconView.SetCode(itemCode,false,0);

            UILabel name = Common.FindChildObject(itemObject, "lblItemName").GetComponent<UILabel>();
            UILabel amount = Common.FindChildObject(itemObject, "lblAmount").GetComponent<UILabel>();
            // Appends the localized name to whatever text the template label already holds.
            name.text += Localization.Get(itemData["Name_Code"].Str);
            amount.text = "X " + Common.ConvertCommaNumber(itemCount);
            // Passing false for worldPositionStays keeps the row's local layout under the table.
            itemObject.transform.SetParent(table.gameObject.transform, false);
        }
        table.Reposition();
    }
}
