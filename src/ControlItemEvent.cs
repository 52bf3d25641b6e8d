/*
 * Shows one timed event in a list row. EventData wraps a JSON array row, reading each field by its
 * position and computing times against the database timestamp each time a property is read.
 * ControlItemEvent builds an EventData in SetData and calls Refresh every frame. Refresh moves the
 * state from WAIT to LIVE to FINISHED, then shows a countdown, a progress bar or a finished label.
 * State changes are written back into the wrapped array, so the array passed to the click callback
 * carries the current state.
 */
using UnityEngine;
using System;
using Boomlagoon.JSON;


public class EventData
{
    /// <summary>
    /// This is the caller's array, not a copy; the State setter writes into it.
    /// </summary>
    private JSONArray mData;
    public EventData(JSONArray data)
    {
        mData = data;
		Debug.Log(data);
    }
    
    public JSONArray Data
    {
        get { return mData; }
    }
    
    public long EventID
    {
        get { return (Data[0].Long); }
    }
    
    public Common.EVENT_CODE EventCode
    {
        get { return ((Common.EVENT_CODE)Data[1].Int); }
    }
    
    public Common.EVENT_STATE State
    {
        get { return ((Common.EVENT_STATE)Data[2].Int); }
        // The state goes back into slot 2 of the shared array as a number, where later reads and
        // the click callback see it.
        set { Data[2] = (double)((int)value); }
    }
    
    public long StartTime
    {
        get { return (Data[3].Long); }
    }
    
    public long EndTime
    {
        get { return (Data[4].Long); }
    }
    
    public int EmpireCode
    {
        get { return (Data[5].Int); }
    }
    
    public long RegistTime
    {
        get { return (Data[6].Long); }
    }
    
    public string IconAssetPath
    {
        get { return (Data[7].Str); }
    }
    
    public string BannerAssetPath
    {
        get { return (Data[8].Str); }
    }
        
    /// <summary>
    /// Read fresh on every access, so all the derived times below change as time passes; they use
    /// the same unit as the stored timestamps.
    /// </summary>
    public long CurrentTime
    {
        get { return GameData.sGameData.GetDBTimestamp(); }
    }
    
    /// <summary>
    /// Goes negative once the end time has passed, which IsEventEnd checks.
    /// </summary>
    public long RemainTime
    {
        get { return EndTime - CurrentTime; }
    }
    
    public long TotalTime
    {
        get { return EndTime - StartTime; }
    }
    
    public long ElapsedTime
    {
        get { return CurrentTime - StartTime; }
    }
    
    /// <summary>
    /// Positive before the start time and negative after it, which IsEventStart and the one-hour
    /// check in Refresh rely on.
    /// </summary>
    public long WaitTime
    {
        get { return StartTime - CurrentTime; }
    }
    
    public long WaitTotalTime
    {
        get { return StartTime - RegistTime; }
    }    
    
    #region PROPERTY
    
    public string EventName
    {
        get
        {
            string name = string.Empty;
            switch(EventCode)
            {
                case Common.EVENT_CODE.personal:
                    name = Localization.Get("1907");
                    break;
                case Common.EVENT_CODE.bandit:
                    name = Localization.Get("1908");
                    break;
                case Common.EVENT_CODE.sanctuary:
                    name = Localization.Get("1909");
                    break;
                case Common.EVENT_CODE.tower:
                    name = Localization.Get("1910");
                    break;
                case Common.EVENT_CODE.alliance:
                    name = Localization.Get("1911");
                    break;
                case Common.EVENT_CODE.empire:
                    name = Localization.Get("1930");
                    break;
                case Common.EVENT_CODE.timelimit:
                    name = Localization.Get("1929");
                    break;
                case Common.EVENT_CODE.weekly:
                    // Weekly events carry their own names in the array, one per language starting
                    // at slot 12. For example, language index 2 reads Data[14]. A code with no
                    // case returns an empty string.
                    name = Data[12 + (int)Common.GetKosLanguage()].Str;
                    break;
            }
            return(name);
        } // get
    } // EventName

    public string IconSpriteName
    {
        get
        {
            // Codes of 10 and up share the icon of their tens group. For example, code 23 gives
            // floor(2.3) = 2, so "event_2", while code 7 gives "event_7".
            if((int)EventCode >= 10)
            {
                return("event_" + Mathf.FloorToInt((float)((int)EventCode) / 10));
            }
            return("event_" + (int)EventCode);
        } // get
    } // IconSpriteName

    public bool IsEventStart
    {
        get
        {
            // This getter changes state: it switches a started event to LIVE, so a second read
            // returns false.
            if(State == Common.EVENT_STATE.WAIT && WaitTime < 0)
            {
                State = Common.EVENT_STATE.LIVE;                
                return(true);
            }
            
            return(false);
        } // get
    } // IsEventStart
    
    public bool IsEventEnd
    {
        get
        {
            // Unlike IsEventStart, this getter changes nothing; Refresh sets FINISHED itself.
            if(State == Common.EVENT_STATE.LIVE && RemainTime < 0)
            {
                return(true);
            }

            return(false);
        } // get
    }
    #endregion
}


public class ControlItemEvent : MonoBehaviour {
    public delegate void Callback(JSONArray json);

    private EventData eventData;
    
    public Callback Func;

    public UISprite     sprIcon;
    public UILabel      lblName;
    
    public UILabel      lblTime;
    public UIProgressBar sliderTime;
    public UILabel      lblHead;
    public GameObject   panelTimeBar;
    public UILabel      lblFinish;
    

    void Start() {
    }

    /// <summary>
    /// Refreshing every frame keeps the countdowns, the bar and the state changes in step with the
    /// clock.
    /// </summary>
    void Update() {
        Refresh();
    }

    public void SetData(JSONArray data) {
        /*
         * 0: Long / EventID
         * 1: Int  / EventCode
         * 2: Int  / EventState
         * 3: Long / StartTime
         * 4: Long / EndTime
         * 5: Int  / EmpireCode
         * 6: Long / RegistTime
         * 7: Str  / IconAssetPath
         * 8: Str  / BannerAssetPath
         */
        
        eventData = new EventData(data);
        
        // Weekly events and codes with no case leave lblName as it already was.
        switch(eventData.EventCode)
        {
            case Common.EVENT_CODE.personal:
                lblName.text = Localization.Get("1907");
                break;
            case Common.EVENT_CODE.bandit:
                lblName.text = Localization.Get("1908");
                break;
            case Common.EVENT_CODE.sanctuary:
                lblName.text = Localization.Get("1909");
                break;
            case Common.EVENT_CODE.tower:
                lblName.text = Localization.Get("1910");
                break;
            case Common.EVENT_CODE.alliance:
                lblName.text = Localization.Get("1911");
                break;
            case Common.EVENT_CODE.empire:
                lblName.text = Localization.Get("1930");
                break;
            case Common.EVENT_CODE.timelimit:
                lblName.text = Localization.Get("1929");
                break;
        }
        
        Refresh();
    }
    
    public void Refresh()
    {
        if(eventData == null)
        {
            return;
        }

        // Both checks run in the same call. An event that passed both its start and its end since
        // the last refresh goes from WAIT to LIVE to FINISHED at once.
        if(eventData.IsEventStart == true)
        {
            eventData.State = Common.EVENT_STATE.LIVE;
        }        

        if(eventData.IsEventEnd == true)
        {
            eventData.State = Common.EVENT_STATE.FINISHED;
        }        
        
        sprIcon.spriteName = eventData.IconSpriteName;
        
        // A waiting event that is still more than 3600 from its start, in the timestamp's unit, is
        // shown like a finished one.
        if(eventData.State == Common.EVENT_STATE.FINISHED || (eventData.State == Common.EVENT_STATE.WAIT && eventData.WaitTime > 3600))
        {
            lblHead.gameObject.SetActive(false);
            lblFinish.gameObject.SetActive(true);
            lblTime.gameObject.SetActive(false);
            panelTimeBar.gameObject.SetActive(false);
        }
        else if(eventData.State == Common.EVENT_STATE.WAIT)
        {
            lblHead.text = Localization.Get("2166");
            lblHead.color = new Color32(255,255,255,255);
            lblHead.gameObject.SetActive(true);
            lblFinish.gameObject.SetActive(false);
            lblTime.text = Common.ConvertSecToTimeString(eventData.WaitTime, Common.CONVERT_SEC_TYPE.TYPE1);
            lblTime.gameObject.SetActive(true);
                        
            Common.FindChildObject(panelTimeBar, "forg").SetActive(false);
            Common.FindChildObject(panelTimeBar, "back").SetActive(false);
            panelTimeBar.gameObject.SetActive(true);
            // The bar shows how much of the wait is left. For example, registered at 1000,
            // starting at 5000 and now 3000 gives 2000 / 4000 = 0.5.
            sliderTime.value = (float)(eventData.WaitTime) / (float)(eventData.WaitTotalTime);            
            
        }
        else
        {
            lblHead.text = Localization.Get("1822");
            lblHead.color = new Color32(255,255,255,255);
            lblHead.gameObject.SetActive(true);
            lblFinish.gameObject.SetActive(false);
            lblTime.text = Common.ConvertSecToTimeString(eventData.RemainTime, Common.CONVERT_SEC_TYPE.TYPE1);
            // The bar shows how much of the run has passed. For example, start 0, end 100 and now
            // 25 gives 0.25.
            sliderTime.value = (float)(eventData.ElapsedTime) / (float)(eventData.TotalTime);
            lblTime.gameObject.SetActive(true);
            Common.FindChildObject(panelTimeBar, "forg").SetActive(true);
            Common.FindChildObject(panelTimeBar, "back").SetActive(true);           
            panelTimeBar.gameObject.SetActive(true);
        }
        
        
        // For empire events, slot 7 is read as a nested array instead of an icon path, and its
        // elements 2 and 3 are added to the name as the matchup. The length check makes sure slot
        // 7 exists.
        if(eventData.EventCode == Common.EVENT_CODE.empire && eventData.Data.Length >= 8)
        {
            JSONArray imgJson = eventData.Data[7].Array;
            if(imgJson != null)
            {
                lblName.text = Localization.Get("1930") + " (" + imgJson[2].Str + " VS " + imgJson[3].Str + ")";
            }            
        }        
    }

    /// <summary>
    /// The callback gets the wrapped array itself, including any state Refresh has written into it.
    /// </summary>
    public void OnClick() {
        if (Func != null) {
            Func(eventData.Data);
        }
    }
}
