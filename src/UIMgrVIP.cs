/*
 * Drives the VIP screen, which has two panels: a status panel with the player's VIP level,
 * progress toward the next level and login point figures, and an info panel that pages through VIP
 * levels 1 to 10. Start clones one info page per level and pairs each page with its top-menu
 * button through their ControlPanelVipInfo components. It then fills every page from ScriptManager
 * data and subscribes to the server's VIP update event. Selection moves in a loop: a click or
 * scroll centers a page, OnCenterCallback hands the paired button to OnClickVIPButton, and that
 * method swaps the highlights and recenters the matching page. The status panel is redrawn every
 * frame while it is current, on each panel change and on each server update.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Boomlagoon.JSON;
using JsonFx.Json;
using Protocol;
using SocketIO;

public class UIMgrVIP : UIMgrRoot {
    public GameObject panelCurVip;
    public GameObject panelVipInfo;
    GameObject uiTable;
    /// <summary>
    /// Holds the ten cloned info pages, indexed by level minus one. Start fills it before
    /// CreateVipInfoPanel, ClickVIPButton and RefreshVIPInfo read it.
    /// </summary>
    GameObject[] panelVipsInfo;
    public UIGrid gridPanelVIPInfos;
    public UIGrid gridPanelTopMenu;
    public UISlider barExp;
    public UILabel lblLevel;
    public UILabel lblExp;
    public GameObject btnActivate;
    //특정VIP정보를 보여주는 gameObject
    public GameObject goPanelVIPInfo;
    //가운데 뷰를 보여주기 위해서 필요한 센터 정보
    [HideInInspector]
    public UICenterOnChild   uiCenter;

	[HideInInspector]
	public UICenterOnChild   uiCenter2;
    public GameObject[] TopInfo;
    /// <summary>
    /// The top button that is currently highlighted. OnClickVIPButton compares against it to ignore
    /// a repeat selection.
    /// </summary>
    private GameObject goPrevButton = null;
    public UIScrollView uiVipsView;
    public UIScrollView uitopView;

    // Use this for initialization
    void Start () {
        // Exactly ten pages are built, so TopInfo is indexed from 0 to 9 and needs at least ten
        // entries.
        panelVipsInfo = new GameObject[10];
        // Start marks the first button as already selected, so a click on the level-1 button
        // before any other selection is ignored.
        goPrevButton = TopInfo[0];
        for (int i = 1; i <= 10; i++) {
            GameObject goVipInfo = GameObject.Instantiate(goPanelVIPInfo);

            // The true argument includes inactive children, so scroll views that are hidden inside
            // the clone are changed too.
            UIScrollView[] uiScrollViewList = goVipInfo.GetComponentsInChildren<UIScrollView>(true);

            foreach(UIScrollView uiScrollView in uiScrollViewList)
            {
                uiScrollView.OnEnableResetPosition = false;
            }

            panelVipsInfo[i-1] = goVipInfo;
            // Links page and button in both directions: the page's go points to its top button,
            // the button's go points back to the page, and mbTopMenu tells the two roles apart.
            // OnCenterCallback depends on this link.
            goVipInfo.GetComponent<ControlPanelVipInfo>().go = TopInfo[i - 1];
            goVipInfo.GetComponent<ControlPanelVipInfo>().mbTopMenu = false;
            TopInfo[i - 1].GetComponent<ControlPanelVipInfo>().go = goVipInfo;
            TopInfo[i - 1].GetComponent<ControlPanelVipInfo>().mbTopMenu = true;
            // Passing false keeps the prefab's local position and scale under the grid instead of
            // its world placement.
            goVipInfo.transform.SetParent(gridPanelVIPInfos.gameObject.transform, false);
        }
        // Must run after the loop, because it reads each page from panelVipsInfo.
        CreateVipInfoPanel();

        gridPanelVIPInfos.enabled = true;
        uiCenter = gridPanelVIPInfos.GetComponent<UICenterOnChild>();
        // Every later centering in the page grid, whether from a drag or from ClickVIPButton,
        // reaches OnCenterCallback through this hook.
        uiCenter.onCenter = OnCenterCallback;

        {
            UIScrollView topScrollView = Common.FindChildObject(panelVipInfo.gameObject, new string[] {"top", "Scroll View"}).GetComponent<UIScrollView>();
            ChangePanel(panelCurVip, true);
            // Registered with the same delegate that OnDestroy removes.
            Network.sNetwork.mSocket.On("user.update.vip", CallbackUserUpdateVIP);
            if (uiVipsView)
		    {
			    uiVipsView.OnEnableResetPosition = false;
		    }

            if (uitopView)
            {
                uitopView.OnEnableResetPosition = false;
                uitopView.disableDragIfFits = false;
            }
			if (panelVipInfo)
			{
				// Turning the info panel on and straight off again lets its components go through
				// their first activation while the panel stays hidden.
				panelVipInfo.SetActive(true);
				panelVipInfo.SetActive(false);
			}
        }
    }
    void Update() {
        // While the status panel is shown, its labels are rebuilt from GameData every frame, not
        // only when events arrive.
        if (currentPanel == panelCurVip) {
            RefreshCurrentVIP();
        }
    }

    void OnEnable()
    {
        // Sets the title in the shared top bar each time this screen is enabled; the label is
        // found at labelTitle/Label under UIMgrMenu's top bar.
        UILocalize localize = Common.FindChildObject(Common.FindChildObject(UIMgrMenu.Instance.panelTopBar, "labelTitle"), "Label").GetComponent<UILocalize>();
        localize.SetKey("617");
    }

    void OnDestroy() {
        Network.sNetwork.mSocket.Off("user.update.vip", CallbackUserUpdateVIP);
    }
    //------------------------------------------------------------------------------
	//콜백
	//------------------------------------------------------------------------------

    //가운데 버튼이 이동한 경우 불리우는 함수
    public void OnCenterCallback (GameObject centeredObject)
	{
        
        ControlPanelVipInfo controlPanelVipInfo = centeredObject.GetComponent<ControlPanelVipInfo>();
        centeredObject.GetComponent<UICenterOnClick>().myPower = false;
        // Only an object that has a ControlPanelVipInfo with a linked object is handled. For a
        // centered page, that linked object is its top button.
        if (controlPanelVipInfo != null && controlPanelVipInfo.go != null)
		{
			//Boolean형으로 체크하여서 처음에 OnClickVIPButton가 호출되면서 index가 0이 되는경우 방지
			if(isFirst == false)
			{
				// The first callback is sent to the player's own VIP level instead of the centered
				// page, using the top button named with that level. Example: at level 4, button
				// "4" is clicked, which recenters page 4 and calls back here again with isFirst
				// already set.
				isFirst = true;

				//첫시작때 자기의 레벨로 맞춰줌
				int level = GameData.sGameData.GetMyVIPLevel();
				GameObject button = Common.FindChildObject(panelVipInfo, new string[] {"top", "Scroll View", "Grid", level.ToString()});
				this.OnClickVIPButton(button);
			}
			else
			{
				// Later centerings forward the page's linked top button, so the highlight follows
				// the page.
				this.OnClickVIPButton(controlPanelVipInfo.go);
			}
		}
    }

    void CallbackUserUpdateVIP(SocketIOEvent e)
    {
        JSONObject2 data = e.data.GetField("data");
        int vipLevel = data[0].Int;
        long vipExp = data[1].Long;
        // RefreshCurrentVIP reads the level and points from GameData, so every push redraws the
        // status panel.
        RefreshCurrentVIP();
    }

	//------------------------------------------------------------------------------
	//순서 : 1 버튼 클릭 또는 스크롤 이동
	//		 2  중앙의 새로운 object 결정
	//		 3  중앙으로 가있는 OnClickVIPButton 가 호출
	//		     3-1 이전의 item 처리
	//			 3-2 넣어준 GameObject를 이용하여 클릭된 VIP정보의 레벨을 이용하여 보여줌
	//------------------------------------------------------------------------------
    public void OnClickVIPButton(GameObject go)
    {
        // The null check and the repeat check also end the loop: ClickVIPButton recenters a page,
        // OnCenterCallback calls back here with the same button, and this second call returns at
        // the repeat check.
        if (go == null)
        {
            return;
        }
        if (goPrevButton == go)
        {
            return;
        }
        // An object without a SlicedSprite child is rejected before any highlight changes.
        GameObject selectedIndicator = Common.FindChildObject(go, "SlicedSprite");
        if (selectedIndicator == null)
        {
            return;
        }

        // Restores the previous button's normal look (SlicedSprite on, Highlight off); the new
        // button gets the opposite below.
        if (goPrevButton != null)
        {
            GameObject prevselectedIndicator = Common.FindChildObject(goPrevButton, "SlicedSprite");
            GameObject prevhighlightIndicator = Common.FindChildObject(goPrevButton, "Highlight");
            prevselectedIndicator.SetActive(true);
            prevhighlightIndicator.SetActive(false);
        }

        // The button's name must be its level in digits; int.Parse throws on any other name, and
        // by then the previous button has already been reset.
        int vipLevel = int.Parse(go.name);
        GameObject selectObject = Common.FindChildObject(go, "SlicedSprite");
        GameObject highlightObject = Common.FindChildObject(go, "Highlight");
        selectObject.SetActive(false);
        highlightObject.SetActive(true);
        // Recorded before recentering so the callback that follows sees this button as the current
        // one and stops.
        goPrevButton = go;
        ClickVIPButton(vipLevel);
    }

    void ClickVIPButton(int vipLevel) {
        // Level 1 maps to index 0. PublicOnClick on that page's UICenterOnClick asks the grid to
        // center it.
        panelVipsInfo[vipLevel-1].GetComponent<UICenterOnClick>().PublicOnClick();
    }
            

    public void RefreshCurrentVIP() {
        int vipLevel = GameData.sGameData.GetMyVIPLevel();
        long vipExp = GameData.sGameData.GetMyVIPExp();
        bool active = GameData.sGameData.IsVIPActive();

        lblLevel.text = vipLevel.ToString();

        // Level 10 and above counts as the top level: a fixed localized text, an empty bar and a
        // disabled point button at CurrentVipState/topForm/btnPoint.
        if (vipLevel >= 10)
        {
			lblExp.text = Localization.Get ( "2546" );
            barExp.value = 0f;

            UIButton uiBtnVIPPoint = Common.FindChildObject(this.gameObject, new string[] { "CurrentVipState", "topForm", "btnPoint" }).GetComponent<UIButton>();
            uiBtnVIPPoint.isEnabled = false;


        }
        else
        {
            // Progress is measured inside the current level's band, using the value under key 215
            // for this level and the next. Example: 1,000 for this level, 3,000 for the next and
            // 1,800 points gives "800/2,000" and a bar at 0.4.
            JSONObject vip = ScriptManager.sInstance.GetVIP(vipLevel + 1);
            if (vip == null)
            {
                // With no data for the next level, the bar is full and the label shows the current
                // points on both sides.
                lblExp.text = Common.ConvertCommaNumber(vipExp) + "/" + Common.ConvertCommaNumber(vipExp);
                barExp.value = 1f;
            }
			else 
			{
				JSONObject prev_vip = ScriptManager.sInstance.GetVIP(vipLevel);
                long maxExp = vip["215"].Long - prev_vip["215"].Long;
                long exp = vipExp - prev_vip["215"].Long;
                lblExp.text = Common.ConvertCommaNumber( exp ) + "/" + Common.ConvertCommaNumber(maxExp);
                barExp.value = (float)exp / (float)maxExp;
            }
        }

        // The five detail rows are found by path under botForm/Table, in rows named 0 to 4, on
        // every refresh.
        UILabel lblVIPItemUsed   = Common.FindChildObject(panelCurVip, new string[] { "botForm", "Table", "0", "itemLabel" }).GetComponent<UILabel>();
		UILabel lblCurVipLevel   = Common.FindChildObject(panelCurVip, new string[] { "botForm", "Table", "1", "itemLabel" }).GetComponent<UILabel>();
		UILabel lblCurVipPoint   = Common.FindChildObject(panelCurVip, new string[] { "botForm", "Table", "2", "itemLabel" }).GetComponent<UILabel>();
		UILabel lblNextVipPoint  = Common.FindChildObject(panelCurVip, new string[] { "botForm", "Table", "3", "itemLabel" }).GetComponent<UILabel>();
		UILabel lblAccessionCount= Common.FindChildObject(panelCurVip, new string[] { "botForm", "Table", "4", "itemLabel" }).GetComponent<UILabel>();

        if (active)
        {
            btnActivate.GetComponent<UIButton>().isEnabled = true;
			// While VIP is active, the first row shows GetVIPTime in seconds as a time string;
			// otherwise it shows a localized text.
			lblVIPItemUsed.text = Common.ConvertSecToTimeString ( GameData.sGameData.GetVIPTime(), Common.CONVERT_SEC_TYPE.TYPE1 );
        }
        else
        {
			btnActivate.GetComponent<UIButton>().isEnabled = true;
            lblVIPItemUsed.text = Localization.Get ( "2064" );
        }
        int nProcessNum = GameData.sGameData.GetNumContinuousLogin();
        // Looks up the points for the login after the current streak. Example: a streak of 3 reads
        // GetVIPLoginPoint(4).
        int nLoginVipPoint = ScriptManager.sInstance.GetVIPLoginPoint(nProcessNum + 1);

        lblCurVipLevel.text = vipLevel + "";
        lblCurVipPoint.text = Common.ConvertCommaNumber(vipExp) + " pt";
        lblNextVipPoint.text = Common.ConvertCommaNumber(nLoginVipPoint) + " pt";
        // The streak count is placed into a localized template.
        lblAccessionCount.text = Common.ConvertLocal("3429", new string[] { Common.ConvertCommaNumber(nProcessNum) });
    }    

    public override void  OnChangePanel() {
        // Only the status panel is redrawn on a panel change; the info pages are filled in Start.
        if (currentPanel == panelCurVip) {
            RefreshCurrentVIP();
        }else if (currentPanel == panelVipInfo) {
        }
    }




    /// <summary>
    /// Stays false until the first OnCenterCallback, which redirects that first centering to the
    /// player's own level.
    /// </summary>
    private bool isFirst = false;
    /// <summary>
    /// Fills each page's ability rows from GetVIP(level). Every key except Level is read as an
    /// ability code, kept only if the switch below lists it, sorted by the rank it gets there, and
    /// drawn as one row if its value is above zero.
    /// </summary>
    private void CreateVipInfoPanel()
    {
        for (int i=1; i<=10; i++)
        {
            List<JSONObject> abilitys = new List<JSONObject>();
            JSONObject oVipData = ScriptManager.sInstance.GetVIP(i);
            // GetVIP has to return data for each level from 1 to 10, since the result is
            // enumerated without a null check.
            IEnumerator vipDataEnum = oVipData.GetEnumerator();

            while(vipDataEnum.MoveNext())
            {
                KeyValuePair<string, JSONValue> data = (KeyValuePair<string, JSONValue>)vipDataEnum.Current;
                if (data.Key == "Level")
                    continue;

                // Every key other than Level must be numeric, or int.Parse throws.
                int nCode = int.Parse(data.Key);
                JSONObject oAbility = ScriptManager.sInstance.GetAbility(nCode);
                JSONObject oEntry = new JSONObject();
                string name = "";
                int iPriority = 0;

                // The switch both filters and orders. Listed codes get a fixed rank from 0 to 21;
                // an unlisted code hits the continue in default, which skips to the next key of
                // the outer while loop.
                switch(nCode)
                {
                case (int)Common.ABILITY_CODE.ADD_VIP_POINT:
                    iPriority = 0;
                    break;
                case (int)Common.ABILITY_CODE.FREE_TIME:
                    iPriority = 1;
                    break;
                case (int)Common.ABILITY_CODE.FOOD_PRODUCE:
                    iPriority = 2;
                    break;
                case (int)Common.ABILITY_CODE.WATER_PRODUCE:
                    iPriority = 3;
                    break;
                case (int)Common.ABILITY_CODE.WOOD_PRODUCE:
                    iPriority = 4;
                    break;
                case (int)Common.ABILITY_CODE.STONE_PRODUCE:
                    iPriority = 5;
                    break;
                case (int)Common.ABILITY_CODE.IRON_PRODUCE:
                    iPriority = 6;
                    break;
                case (int)Common.ABILITY_CODE.SILVER_PRODUCE:
                    iPriority = 7;
                    break;
                case (int)Common.ABILITY_CODE.TROOP_HP:
                    iPriority = 8;
                    break;
                case (int)Common.ABILITY_CODE.TROOP_ATTACK_POWER:
                    iPriority = 9;
                    break;
                case (int)Common.ABILITY_CODE.TROOP_DEFENCE_POWER:
                    iPriority = 10;
                    break;
                case (int)Common.ABILITY_CODE.SPEED_UP_BUILDING:
                    iPriority = 11;
                    break;
                case (int)Common.ABILITY_CODE.SPEED_UP_TRAIN_TRAP:
                    iPriority = 12;
                    break;
                case (int)Common.ABILITY_CODE.SPEED_UP_TRAIN_TROOP:
                    iPriority = 13;
                    break;
                case (int)Common.ABILITY_CODE.SPEED_UP_RESEARCH:
                    iPriority = 14;
                    break;
                case (int)Common.ABILITY_CODE.SPEED_UP_CRAFT:
                    iPriority = 15;
                    break;
                case (int)Common.ABILITY_CODE.TROOP_SPEED:
                    iPriority = 16;
                    break;
                case (int)Common.ABILITY_CODE.MAX_MARCH_TROOPS_RATE:
                    iPriority = 17;
                    break;
                case (int)Common.ABILITY_CODE.SPEED_UP_ROYALBOOK_UPGRADE:
                    iPriority = 18;
                    break;
                case (int)Common.ABILITY_CODE.MAX_TRAIN_TROOP:
                    iPriority = 19;
                    break;
                case 427:
                    iPriority = 20;
                    break;
                case 477:
                    iPriority = 21;
                    break;
                default:
                    continue;
                }
                oEntry.Add("Ability_code", nCode);
                oEntry.Add("Name_code", oAbility["Name_code"]);
                oEntry.Add("Value", data.Value);
                oEntry.Add("Priority", iPriority);
                abilitys.Add(oEntry);
            }

            // Sorts by ascending rank, so the ADD_VIP_POINT entry, with rank 0, comes first.
            abilitys.Sort((JSONObject x, JSONObject y) =>
            {
                return x["Priority"].Int - y["Priority"].Int;
            });

            GameObject goPanelVipInfo = panelVipsInfo[i-1];
            UILabel title = Common.FindChildObject(goPanelVipInfo, new string[] { "top", "Label" }).GetComponent<UILabel>();
            GameObject goContent = Common.FindChildObject(goPanelVipInfo, new string[] {"Content", "Grid" });
            title.text = "VIP " + i;

            // Removes any existing children of the content grid before the new rows are added.
            NGUITools.DestroyChildren(goContent.transform);
            for(int j=0; j< abilitys.Count; ++j)
            {
                JSONObject oAbility = abilitys[j];
                int nCode = oAbility["Ability_code"].Int;
                string strName = oAbility["Name_code"].Str;
                int nParam = oAbility["Value"].Int;
                string strLocalName = Localization.Get(strName);

                // Values of zero or below are skipped; striping follows the rows already shown, so
                // skipped entries do not count toward the alternation.
                if (nParam <= 0)
                    continue;

                GameObject goAbilityInfo = GameObject.Instantiate(
                    KOSResources.sKOSResources.gameObjects[(int)Common.GAME_OBJECT.ITEM_VIP_INFO]);
                UILabel lblAbility = Common.FindChildObject(goAbilityInfo, "Label").GetComponent<UILabel>();
                GameObject goBack = Common.FindChildObject(goAbilityInfo, "bg");
                GameObject goBack2 = Common.FindChildObject(goAbilityInfo, "bg2");

                // The ADD_VIP_POINT row always uses and shows the bg2 background, whatever its
                // position. Because it becomes a child, it still counts toward the striping of the
                // rows after it.
                if (nCode == (int)Common.ABILITY_CODE.ADD_VIP_POINT)
                {
                    goBack = goBack2;
                    goBack.SetActive(true);
                }
                else if (goContent.transform.childCount % 2 == 0)
                    goBack.SetActive(true);
                else
                {
                    goBack.SetActive(false);
                }

                switch (nCode)
                {
                    case (int)Common.ABILITY_CODE.FREE_TIME:
                    {
                        // The value is divided by 60 for display. Example: 90 gives 1.5 and 300
                        // gives 5.
                        float minute = nParam / 60f;
                        lblAbility.text = strLocalName + " " + Common.ConvertCommaNumber(minute) +
                            Localization.Get("3915");
                        break;
                    }
                    case 427:
                    {
                        // Code 427 shows only its localized name, with no value.
                        lblAbility.text = strLocalName;
                        break;
                    }
                    default:
                    {
                        JSONObject staticAbility = ScriptManager.sInstance.GetAbility(nCode);
                        // Abilities of Type 1 get a percent sign and the rest show a plain plus
                        // value. Example: a value of 10 shows "+10%" or "+10".
                        if (staticAbility["Type"].Int == 1)
                        {
                            lblAbility.text = strLocalName + " +" + Common.ConvertCommaNumber(nParam) + "%";
                        }
                        else
                        {
                            lblAbility.text = strLocalName + " +" + Common.ConvertCommaNumber(nParam);
                        }
                        break;
                    }
                }
                    goAbilityInfo.transform.SetParent(goContent.transform, false);
            }
            // Enabling the grid after all rows are added lets it lay them out.
            goContent.GetComponent<UIGrid>().enabled = true;
        }
    }


	/// <summary>
	/// Rebuilds one page from GetVIP(vipLevel) in the data's own key order, with no sorting and no
	/// code filter. Any nonzero value is shown, negatives included.
	/// </summary>
	public void RefreshVIPInfo(int vipLevel) {
		GameObject goPanelVipInfo = panelVipsInfo[vipLevel-1];
        UILabel title = Common.FindChildObject(goPanelVipInfo, new string[] {"top", "Label" }).GetComponent<UILabel>();
        GameObject goContent = Common.FindChildObject(goPanelVipInfo, new string[] {"Content", "Grid" });
        title.text = "VIP " + vipLevel;
        JSONObject vipData = ScriptManager.sInstance.GetVIP(vipLevel);

        NGUITools.DestroyChildren(goContent.transform);
        int rowCount = 0;

        IEnumerator vipDataEnum = vipData.GetEnumerator();

        while(vipDataEnum.MoveNext()) {
            KeyValuePair<string, JSONValue> data = (KeyValuePair<string, JSONValue>)vipDataEnum.Current;
            string strCode = data.Key;
            if (strCode == "Level")
                continue;

            int nCode = int.Parse(strCode);
            JSONObject staticData = ScriptManager.sInstance.GetAbility(nCode);
            string strName = Localization.Get(staticData["Name_code"].Str);
            int nParam = data.Value.Int;

            // Only zero values are skipped here.
            if (nParam == 0) {
                continue;
            }

            GameObject goAbilityInfo = GameObject.Instantiate(KOSResources.sKOSResources.gameObjects[(int)Common.GAME_OBJECT.ITEM_VIP_INFO]);
            UILabel lblAbility = Common.FindChildObject(goAbilityInfo, "Label").GetComponent<UILabel>();

            GameObject goBack = Common.FindChildObject(goAbilityInfo, "bg");
            // For ADD_VIP_POINT, bg2 becomes the striped background, but it still follows rowCount
            // parity, so it is hidden on an odd row.
            if (nCode == (int)Common.ABILITY_CODE.ADD_VIP_POINT)
            {
                goBack = Common.FindChildObject(goAbilityInfo, "bg2");
            }
            // rowCount counts only the rows actually added, so skipped zero entries don't break
            // the alternation.
            if (rowCount % 2 == 0)
                goBack.SetActive(true);
            else
            {
                goBack.SetActive(false);
            }
            rowCount++;

            switch (nCode)
            {
                case (int)Common.ABILITY_CODE.FREE_TIME:
                {
                    lblAbility.text = strName + " " + Common.ConvertCommaNumber(nParam) + Localization.Get("2116");
                    break;
                }
            }

			// Name_code is matched by value: 2466 shows the name alone, and 2054 shows nParam
			// divided by 60 with integer division. Example: 150 gives 2.
			if ( staticData["Name_code"].Int == 2466 )
			{
				lblAbility.text = strName;
			}
			else if ( staticData["Name_code"].Int == 2054 )
			{
				int min = nParam / 60;

				lblAbility.text = strName + " " + Common.ConvertCommaNumber(min) + Localization.Get("3915");
			}
            else if (staticData["Type"].Int == 1)
            {
                lblAbility.text = strName + " +" + Common.ConvertCommaNumber(nParam) + "%";
            }
            else
            {
                // In this method, values that aren't percentages get no plus sign.
                lblAbility.text = strName + " " + Common.ConvertCommaNumber(nParam);
            }
            goAbilityInfo.transform.SetParent(goContent.transform, false);
        }
        goContent.GetComponent<UIGrid>().enabled = true;
    }

    public void OnClickPointShop() {
        // Opens the item-for-use popup filtered by the ADD_VIP_POINT code as a string;
        // OnClickVIPActive does the same with VIP_ACTIVE.
        UIMgrMenu.Instance.AddPopUp(Common.UI_ID.ITEM_FOR_USE, ((int)Common.ABILITY_CODE.ADD_VIP_POINT).ToString(), "-1", null, null);
    }


	public void onReposition()
	{
	}



	//----------------------------------------------------------------------------------
	//뷰에대한 클릭
	//----------------------------------------------------------------------------------
	public void UpdateVipinfo()
	{
	}

	public void OnClickVIPinfo()
	{
		// Switches to the info panel, whose pages were filled in Start.
		this.ChangePanel ( panelVipInfo , true );
	}

	public void OnClickPointBuy()
	{

	}

	public void OnClickPointUse()
	{

	}

    public void OnClickVIPActive()
    {
        UIMgrMenu.Instance.AddPopUp(Common.UI_ID.ITEM_FOR_USE, ((int)Common.ABILITY_CODE.VIP_ACTIVE).ToString(), "-1", null, null);
    }
}
