/*
 * Runs the item screen. It has five category tabs, each a Content panel holding a scrolling table
 * of item rows, filled either with the player's owned consumables (MyUpdateItem) or with
 * purchasable items (ShopUpdateItem). Start first fetches castle info and then, depending on
 * GameData's position code and the menu's itemPanelJump flag, loads a list and opens a tab. Each
 * list reload hides panelMid and clears isInit until it finishes. Table rebuilds set mReposition,
 * which Update spends one frame at a time on AllUpdate, while LateUpdate keeps calling PanelScroll
 * to reach an item the menu asked for.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using BestHTTP;
using Boomlagoon.JSON;

public class UIMgrItem : UIMgrRoot
{
	public static UIMgrItem sInstance;

	private JSONArray MyData;   
	private JSONArray ShopData; 
	public GameObject tabResource;
	public GameObject tabBooster;
	public GameObject tabBattle;
	public GameObject tabGacha;
	public GameObject tabOther;
	public GameObject item_Info;
	public GameObject Content1;
	public GameObject Content2;
	public GameObject Content3;
    public GameObject Content4;
	public GameObject Content5;
	public GameObject btnShop;
	public GameObject btnMy;
	public GameObject itemShopLabel;
    public GameObject alliancePointObj;
    public UILabel alliancePointLabel;
    public long alliancePoint;
    public GameObject[] goTab;
	public int mReposition = 0;
	private JSONArray mCastleData;
    /// <summary>
    /// Holds the per-category shop items in display order, indexed by Category 1-5 with slot 0
    /// unused. ShopUpdateItem appends to it and PanelScroll reads a row's position from it.
    /// </summary>
    private List<JSONObject>[] mItemsArray = new List<JSONObject>[6];

    public JSONArray GetCastleData
    {
        get { return mCastleData; }
    }

    [SerializeField]
    private GameObject panelMid;
    private bool isInit = false;

    void Start()
    {
        for (int i = 0; i < 6; i++)
        {
            mItemsArray[i] = new List<JSONObject>();
        }

        sInstance = this;

        panelMid.SetActive(false);

        // A position code of 10 or more is treated as an item code. Castle info is fetched, then
        // the shop list is built directly without an inventory request, and the tab for the item's
        // Category opens; for example, Category 2 selects goTab[1].
        if (GameData.sGameData.mCurrentPositionCode >= 10)
        {
            RequestCastleInfo(delegate ()
            {
                JSONObject itemData = ScriptManager.sInstance.GetItem(GameData.sGameData.mCurrentPositionCode);

                StartCoroutine(RoutineRequestShopItem(delegate ()
                {
                    // For this one item code, Content4 is shown and its scroll view is shifted by
                    // a fixed amount before the tab switch.
                    if (itemData["Code"].Int == 10101187)
                    {
                        Vector3 vec = new Vector3(0, -8700, 0);
                        Content4.SetActive(true);
                        Content4.GetComponentInChildren<UIScrollView>().MoveRelative(vec);
                    }

                    OnClickTab(goTab[itemData["Category"].Int - 1]);

                    isInit = true;
                    panelMid.SetActive(true);
                }));

               
            });
        }
        else if (UIMgrMenu.Instance.itemPanelJump)
        {
            // CallbackGetInventory itself starts the shop reload here, because itemPanelJump is
            // still set. That reload clears isInit and hides panelMid up to its first yield, and
            // then this delegate runs at once, opening the fifth tab and setting isInit again
            // while the list is still loading.
            RequestCastleInfo(delegate ()
            {

                RequestGetInventory(delegate ()
                {

                    OnClickTab(goTab[4]);

                    PanelScroll();

                    isInit = true;
                    panelMid.SetActive(true);
                });
            });
        }
        else
        {
            // Otherwise the inventory callback starts the owned-items reload, and the position
            // code, here below 10, picks the tab directly as an index into goTab.
            RequestCastleInfo(delegate ()
            {
                RequestGetInventory(delegate ()
                {
                    OnClickTab(goTab[GameData.sGameData.mCurrentPositionCode]);

                    isInit = true;
                    panelMid.SetActive(true);
                });
            });
        }
    }

    private void OnEnable()
    {
        UILocalize title = Common.FindChildObject(Common.FindChildObject(UIMgrMenu.Instance.panelTopBar, "labelTitle"), "Label").GetComponent<UILocalize>();
        title.SetKey("92");
    }

    void OnDestroy()
	{
		sInstance = null;
	}

	/// <summary>
	/// Clones the row template and anchors its left and right edges to this object with zero
	/// offset, so the row spans this object's width. The caller then adds the row to a table.
	/// </summary>
	public GameObject CreateItemRow()
	{
		GameObject item = Instantiate(item_Info);

		item.GetComponent<UIWidget>().leftAnchor.target = this.gameObject.transform;
		item.GetComponent<UIWidget>().rightAnchor.target = this.gameObject.transform;
		item.GetComponent<UIWidget>().leftAnchor.absolute = 0;
		item.GetComponent<UIWidget>().rightAnchor.absolute = 0;



		return item;
	}

	private void RequestCastleInfo(System.Action func)
	{
		JSONObject param = new JSONObject();

        // The raw response is stored without checking a result code, and func runs only after the
        // reply arrives.
        Network.sNetwork.Send("getCastleInfo", param, delegate (JSONArray json)
        {
			mCastleData = json;
		
            if (func != null)
                func.Invoke();
			
		});
	}

    public void RequestGetInventory(System.Action func)
	{
		JSONObject param = new JSONObject();

        param.Add("invenCode", (int)Common.INVEN_CODE.consumable);

        // The response is handled first, which already starts a list reload, and func runs after
        // that.
        Network.sNetwork.Send("getInventory", param, delegate (JSONArray data)
        {
            CallbackGetInventory(data);

            if (func != null)
                func.Invoke();
        });
    }

    public void OnClickRequestShopItem()
    {
        RequestShopItem();
    }

    public void OnClickRequestMyItem()
    {
        RequestMyItem();
    }

    private IEnumerator RoutineRequestMyItem(System.Action func = null)
    {
        Common.SafeIndicatorStart(null, true, false, true, true);

        btnShop.SetActive(true);
        btnMy.SetActive(false);
        alliancePointObj.SetActive(false);

        itemShopLabel.GetComponent<UILocalize>().SetKey("1140");

        yield return null;

        // Yielding the IEnumerator makes this coroutine wait until MyUpdateItem has built every
        // table.
        yield return MyUpdateItem();

        Common.SafeIndicatorEnd();

        yield return null;

        // Clearing the jump target keeps a later Start from repeating the jump to that item.
        GameData.sGameData.mCurrentPositionCode = 0;
        GameData.sGameData.mCurrentParam = null;

        if (func != null)
            func.Invoke();
    }

    private IEnumerator RoutineRequestShopItem(System.Action func = null)
    {
        Common.SafeIndicatorStart(null, true, false, true, true);

        btnShop.SetActive(false);
        btnMy.SetActive(true);

        yield return null;

        yield return ShopUpdateItem();

        yield return null;

        UpdateAlliancePoint();

        itemShopLabel.GetComponent<UILocalize>().SetKey("1141");
        Common.SafeIndicatorEnd();

        GameData.sGameData.mCurrentPositionCode = 0;
        GameData.sGameData.mCurrentParam = null;

        // The jump flag is cleared only after the shop list exists, since Start and
        // CallbackGetInventory read it to choose the shop view.
        if (UIMgrMenu.Instance.itemPanelJump)
        {
            UIMgrMenu.Instance.itemPanelJump = false;
        }

        if (func != null)
            func.Invoke();
    }

    public void UpdateAlliancePoint()
    {
        JSONObject param = new JSONObject();

        Network.sNetwork.Send("getAlliancePoint", param, CallBackGetAlliancePoint);
    }

    public void CallBackGetAlliancePoint(JSONArray json)
    {
        // Element 0 is the result code, and 0 means success. Element 1 then holds the point total,
        // which is kept and shown; on any other code the point display is left as it was.
        int resultCode = json[0].Int;

        if (resultCode == 0)
        {
            alliancePoint = json[1].Long;
            alliancePointLabel.text = Common.ConvertCommaNumber(json[1].Long);
            alliancePointObj.SetActive(true);
        }
    }

    /// <summary>
    /// Marks every tab as empty, clears the tables and waits a frame. It then groups item
    /// definitions by Category, keeping only those the player holds at least one of, and builds one
    /// row per item. A tab's empty label is hidden as soon as the tab gets a row.
    /// </summary>
    private IEnumerator MyUpdateItem(JSONArray json = null)
	{
		{
			GameObject noItem = Common.FindChildObject(Content1, "lblNoItem");
			noItem.SetActive(true);
		}

		{
			GameObject noItem = Common.FindChildObject(Content2, "lblNoItem");
			noItem.SetActive(true);
		}

		{
			GameObject noItem = Common.FindChildObject(Content3, "lblNoItem");
			noItem.SetActive(true);
		}

        {
            GameObject noItem = Common.FindChildObject(Content4, "lblNoItem");
            noItem.SetActive(true);
        }

        {
			GameObject noItem = Common.FindChildObject(Content5, "lblNoItem");
			noItem.SetActive(true);
		}

        Common.DeleteTableChild(Content1, Content2, Content3, Content4, Content5);

        yield return null;

        JSONObject items = ScriptManager.sInstance.GetItems();
		IEnumerator<KeyValuePair<string, JSONValue>> enumerator = items.GetEnumerator();
		
		List<JSONObject>[] itemsArray = new List<JSONObject>[6];
		for(int i = 0 ; i < 6 ; i++)
		{
			itemsArray[i] = new List<JSONObject>();
		}
		
		while (enumerator.MoveNext())
		{
			KeyValuePair<string, JSONValue> kv = enumerator.Current;
			
			// Item keys must be integer strings and Category must be 0-5, since it indexes the six
			// lists. Category 0 items are never listed.
			int itemCode = int.Parse(kv.Key);
			JSONObject itemData = kv.Value.Obj;
			
			int category = itemData["Category"].Int;
			if(category == 0)
				continue;
			
			int numConsum = GameData.sGameData.GetNumConsumables(itemCode);
			
			if(numConsum > 0)
			{
				itemsArray[category].Add(itemData);
			}
		}

		// Only category 1 is sorted, by itemCompare; the other tabs keep the enumeration order of
		// the item data.
		itemsArray[1].Sort(itemCompare);

		for(int category = 1; category <= 5; ++category)
		{
			GameObject parentObj = null;
			switch(category)
			{
			case 1:
				parentObj = Content1;
				break;
			case 2:
				parentObj = Content2;
				break;
			case 3:
				parentObj = Content3;
				break;
			case 4:
                parentObj = Content4;
				break;
			case 5:
				parentObj = Content5;
				break;
			default:
				continue;
			}
			
			for (int i = 0; i < itemsArray[category].Count; ++i )
			{
				JSONObject itemData = itemsArray[category][i];
				int itemCode = itemData["Code"].Int;
				
				int numConsum = GameData.sGameData.GetNumConsumables(itemCode);
				if(numConsum > 0)
				{
					GameObject itemObj = CreateItemRow();
					ControlItemitemShop itemShop = itemObj.GetComponent<ControlItemitemShop>();
					itemShop.SetItem( itemCode, 2, numConsum, 0);
					
					if(category == 4){
						itemShop.myItemBtnLabel.SetKey("4007");
					}
					
					Common.AddTableChild(parentObj, itemObj);
					
					GameObject noItem = Common.FindChildObject(parentObj, "lblNoItem");
					noItem.SetActive(false);
				}
			}
		}

		// One pending reposition lets Update re-lay the tables on the next frame instead of in
		// this one.
		mReposition = 1;
        
        yield return null;               
	}

	/// <summary>
	/// Builds the shop view. All empty labels are hidden and the tables cleared, then every item
	/// definition with a nonzero Category and IsBuy is grouped by Category and given a row whatever
	/// the player owns, apart from three excluded name codes.
	/// </summary>
	private IEnumerator ShopUpdateItem(JSONArray json = null)
	{
		JSONArray fixItemCode = new JSONArray();
		int fixCategory = 0;

		

		if (GameData.sGameData.mCurrentParam != null)
        {
			fixItemCode = GameData.sGameData.mCurrentParam;
		}
		
		{
			GameObject noItem = Common.FindChildObject(Content1, "lblNoItem");
			noItem.SetActive(false);
		}

		{
			GameObject noItem = Common.FindChildObject(Content2, "lblNoItem");
			noItem.SetActive(false);
		}

		{
			GameObject noItem = Common.FindChildObject(Content3, "lblNoItem");
			noItem.SetActive(false);
		}

        {
            GameObject noItem = Common.FindChildObject(Content4, "lblNoItem");
            noItem.SetActive(false);
        }

        {
			GameObject noItem = Common.FindChildObject(Content5, "lblNoItem");
			noItem.SetActive(false);
		}

        Common.DeleteTableChild(Content1, Content2, Content3, Content4, Content5);

        JSONObject items = ScriptManager.sInstance.GetItems();
		IEnumerator<KeyValuePair<string, JSONValue>> enumerator = items.GetEnumerator();
		
		List<JSONObject>[] itemsArray = new List<JSONObject>[6];
		for(int i = 0 ; i < 6 ; i++)
		{
			itemsArray[i] = new List<JSONObject>();
		}

		List<JSONObject> listItemData = new List<JSONObject>();
			
		while (enumerator.MoveNext())
		{
			KeyValuePair<string, JSONValue> kv = enumerator.Current;
			
			JSONObject itemData = kv.Value.Obj;

			listItemData.Add(itemData);
		}

		int itemDataCount = listItemData.Count;

		for(int i = 0; i < itemDataCount; i++)
        {
			JSONObject data = listItemData[i];

			if(data["Category"].Int == 0 || data["IsBuy"].Int == 0)
            {
				continue;
            }

			itemsArray[data["Category"].Int].Add(listItemData[i]);
		}

		itemsArray[1].Sort(itemCompare);

		for(int category = 1; category <= 5; ++category)
		{
			GameObject parentObj = null;
			switch(category)
			{
			case 1:
				parentObj = Content1;
				break;
			case 2:
				parentObj = Content2;
				break;
			case 3:
				parentObj = Content3;
				break;
			case 4:
                parentObj = Content4;
				break;
			case 5:
				parentObj = Content5;
				break;
			default:
				continue;
			}
			for (int i = 0; i < itemsArray[category].Count; ++i)
			{
                mItemsArray[category].Add(itemsArray[category][i]);

                JSONObject itemData = itemsArray[category][i];
				int itemCode = itemData["Code"].Int;
				int nameCode = itemData["Name_Code"].Int;

				if( nameCode == 1623 || nameCode == 1461
				   || nameCode == 1462)
				{
					continue;
				}

				int numConsum = GameData.sGameData.GetNumConsumables(itemCode);
				GameObject itemObj = CreateItemRow();
				
				// Naming the row after its item code lets PanelScroll find it under the path
				// UITable/ followed by the code.
				itemObj.name = itemsArray[category][i]["Code"].ToString();
				ControlItemitemShop itemShop = itemObj.GetComponent<ControlItemitemShop>();

				itemShop.SetItem(itemCode, 3, numConsum, 0);
				
				if(category == 4){
					itemShop.btnLabel.SetKey("4007");
				}
				
				Common.AddTableChild(parentObj, itemObj);
			}
		}
			
		Debug.Log(mReposition);
		mReposition = 1;
        
        yield return null;        
	}

    void LateUpdate()
    {
        // PanelScroll runs every frame once loading is done. It returns at once when no item is
        // requested and clears the request after a scroll, so each request scrolls once.
        if (!isInit)
            return;

        PanelScroll();
    }

	/// <summary>
	/// Orders by Ability_1 ascending. Ties go by Value_1, descending when the btnDesc preference is
	/// 1 or unset and ascending otherwise; for example, with equal Ability_1 and Value_1 of 1024
	/// and 1280, descending puts 1280 first.
	/// </summary>
	private int itemCompare(JSONObject a, JSONObject b)
	{
		if(a["Ability_1"].Int != b["Ability_1"].Int)
			return a["Ability_1"].Int.CompareTo(b["Ability_1"].Int);


		// 1024 시작 내림차순 (1024~1280) = PlayerPrefs.GetInt("btnDesc") == 1
		// 1023 시작 오름차순 (1280~1024) = PlayerPrefs.GetInt("btnDesc") == 0

		if(PlayerPrefs.GetInt ("btnDesc", 1) == 1) 
        {
			return -a["Value_1"].Int.CompareTo(b["Value_1"].Int);
		}
        else
        {
			return a["Value_1"].Int.CompareTo(b["Value_1"].Int);
		}
	}

    public void PanelScroll()
    {
        int itemCode = UIMgrMenu.Instance.GetItemIconCode();
       
        // Only the gold testament and advanced build icons (tab 2) and the bookmark icon (tab 5)
        // lead to a scroll. Any other nonzero code returns without clearing, so the check repeats
        // each frame.
        if (itemCode == 0)
            return;

        GameObject panelItem = null;
        GameObject item = null;
        int category = 0;
        float offset = 0f;
      
        float rowHeight = 300.0f;

        string strItemCode = string.Empty;

        strItemCode = itemCode.ToString();

        switch(itemCode)
        {
            case (int)Common.ITEM_ICON_ID.GOLD_TESTAMENT:
                panelItem = Common.FindChildObject(Content2, "panelItems");
                category = 2;
                break;

            case (int)Common.ITEM_ICON_ID.ADVANCED_BUILD:
                panelItem = Common.FindChildObject(Content2, "panelItems");
                category = 2;
                break;

            case (int)Common.ITEM_ICON_ID.BOOKMARK:
                panelItem = Common.FindChildObject(Content5, "panelItems");
                category = 5;
                break;

            default:
                return;
        }

        item = Common.FindChildObject(panelItem, "UITable/" + strItemCode);

        ControlItemitemShop itemShop;
        // If getting the component throws, for example when the row is not there yet, the method
        // returns with the request still set, so a later frame tries again.
        try
        {
            itemShop = item.GetComponent<ControlItemitemShop>();
        }
        catch
        {
            return;
        }

        JSONObject itemData = itemShop.GetItemData();

        // The scroll offset is the row's position times the row widget's height, which replaces
        // the 300 default; for example, position 3 with height 300 gives 900.
        int rowIndex = mItemsArray[category].IndexOf(itemData);

        rowHeight = item.GetComponent<UIWidget>().height;

        offset = rowIndex * rowHeight;

        UIMgrMenu.Instance.SetItemIconCode(0);

        if (panelItem != null)
        {

            Vector3 pos = new Vector3(0, offset, 0);
            // SpringPanel animates the panel toward that local position, and its strength is then
            // set to 8.
            SpringPanel.Begin(panelItem, pos, 13).strength = 8;
        }
        else
        {
            return;
        }
    }

	

	void Update()
	{
        if (!isInit)
            return;

		// mReposition counts the frames of AllUpdate still owed. A table rebuild sets 1 and a tab
		// change sets 60, and one is spent per frame.
		if (mReposition > 0) 
        {
			mReposition--;

			AllUpdate();
        }
	}

    private void AllUpdate()
    {
        // 같은 프레임에 실행하면 table update후 동적 height을 건드는 문제가 있음

        Common.UpdateTable(Content1, Content2, Content3, Content4, Content5);

        GameObject content = null;

		for (int i = 0; i < 5; i++) 
        {
			switch (i) 
            {
				case 0:
					content = Content1;
					break;
				case 1:
					content = Content2;
					break;
				case 2:
					content = Content3;
					break;
				case 3:
                    content = Content4;
					break;
				case 4:
					content = Content5;
					break;
				default:
					continue;
			}

			// After the tables update, each tab's scroll view is forced to vertical movement.
			UIScrollView scrollView = Common.FindChildObject(content, "panelItems").GetComponent<UIScrollView>();
			scrollView.movement = UIScrollView.Movement.Vertical;
		}
    }

    private void RequestShopItem()
    {
        // isInit is cleared first so Update and LateUpdate leave the tables alone while they are
        // rebuilt. The completion callback restores it and shows panelMid.
        isInit = false;
        panelMid.SetActive(false);

        StartCoroutine(RoutineRequestShopItem(delegate ()
        {
            isInit = true;
            panelMid.SetActive(true);
        }));
    }

    private void RequestMyItem()
    {
        isInit = false;
        panelMid.SetActive(false);

        StartCoroutine(RoutineRequestMyItem(delegate ()
        {
            isInit = true;
            panelMid.SetActive(true);
        }));
    }

    public void OnClickTab(GameObject go)
    {
        // Tab names must be integers: 0-4 select Content1-Content5, and any other value only
        // changes the highlight. Both the sprite and the button's normal sprite are set so the
        // highlight survives the button's own state changes.
        int idx = int.Parse(go.name);
        for (int j = 0; j < goTab.Length; ++j)
        {
            if (goTab[j] == go)
            {
                goTab[j].GetComponent<UISprite>().spriteName = "034_btnTap1";
                goTab[j].GetComponent<UIButton>().normalSprite = "034_btnTap1";
            }
            else
            {
                goTab[j].GetComponent<UISprite>().spriteName = "033_btnTap2";
                goTab[j].GetComponent<UIButton>().normalSprite = "033_btnTap2";
            }
        }

        switch (idx)
        {
            case 0:
                ChangePanel(Content1, false);
                break;

            case 1:
                ChangePanel(Content2, false);
                break;

            case 2:
                ChangePanel(Content3, false);
                break;

            case 3:
                ChangePanel(Content4, false);
                break;

            case 4:
                ChangePanel(Content5, false);
                break;
        }

        Common.UpdateTableScrollview(Content1, Content2, Content3, Content4, Content5);

        // Sixty pending repositions keep AllUpdate running for the next 60 frames after a tab
        // switch.
        mReposition = 60;
	}
	
	public void CallbackGetInventory(JSONArray json)
	{
		int nResultCode = json[0].Int;
		
		// On result 0 the consumable slot of the player's inventory is replaced with element 1,
		// then the shop or owned list is reloaded depending on itemPanelJump. On any other code
		// nothing happens here.
		if (nResultCode == 0)
		{
			JSONArray items = json[1].Array;
			
			GameData.sGameData.mMyInventory[(int)Common.INVEN_CODE.consumable] = items;

            if (UIMgrMenu.Instance.itemPanelJump)
            {
                RequestShopItem();
            }
            else
            {
                RequestMyItem();
            }
        }
	}
}
