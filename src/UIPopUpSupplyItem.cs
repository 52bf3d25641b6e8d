/*
 * Lets the player spend alliance funds on a quantity of one alliance shop item. SetData must run
 * first, storing the item code and showing its icon, name, unit cost and the most the funds can
 * buy. The slider sets the count and cost, and supplying asks for confirmation. Only after
 * confirmation is the request sent; the reply handler reports the result, refreshes the shop and
 * closes.
 */
using UnityEngine;
using Boomlagoon.JSON;

public class UIPopUpSupplyItem : UIPopUpRoot
{
	public GameObject goItem;
	
	public UISlider mSlider;
	public UIInput ipNum;

	public UILabel lblNum;

	private int	  mItemCode;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void SetData(int itemCode)
	{
		mItemCode = itemCode;
		// The shop entry gives the unit Cost, while the item table gives the localized name.
		JSONObject jsonAllianceShop = ScriptManager.sInstance.GetAllianceShop(mItemCode);

		ControlItemConsumable iconItem = Common.FindChildObject(goItem,"panelConsumableItem").GetComponent<ControlItemConsumable>();
		iconItem.SetCode(mItemCode,false,0);

		JSONObject jsonItem = ScriptManager.sInstance.GetItem(mItemCode);
		
		UILabel lblName = Common.FindChildObject(goItem,"lblName").GetComponent<UILabel>();									
		lblName.text = Localization.Get(jsonItem["Name_Code"].Str);

		UILabel lblAlliancePoint = Common.FindChildObject(goItem,"panel4","lblFunds").GetComponent<UILabel>();
		// Available funds are read from element 1 of the shop data held by UIMgrAlliance.
		long allianceFunds = UIMgrAlliance.sInstance.mAllianceShop[1].Long;
		lblAlliancePoint.text = Common.ConvertLocal("2102", Common.ConvertCommaNumber(jsonAllianceShop["Cost"].Int));

		
		// Long integer division already rounds down, so 1050 funds at cost 100 gives 10.
		int maxBuy = Mathf.FloorToInt(allianceFunds / jsonAllianceShop["Cost"].Int);
		UILabel lblMaxNum = Common.FindChildObject(goItem,"panel4","lblMaxNum").GetComponent<UILabel>();	
		
		lblMaxNum.text = Common.ConvertCommaNumber(maxBuy);
	}

	public void OnClickSupply()
	{
		int itemCount = 0;
		// The field shows the count with thousands separators; text that is no number does nothing.
		if (!int.TryParse(lblNum.text.Replace(",", string.Empty), out itemCount))
			return;

		if (itemCount == 0)
		{
			// A count of 0 shows an info message instead of the confirmation.
			UIMgrMenu.Instance.AddInfoPopUp(Localization.Get("2104"), string.Empty);
			return;
		}
        
        UILabel lblName = Common.FindChildObject(goItem,"lblName").GetComponent<UILabel>();									

        JSONObject jsonAllianceShop = ScriptManager.sInstance.GetAllianceShop(mItemCode);
		// The confirmation shows the total cost, for example cost 100 times 3 items gives 300.
		int alliancePoint = jsonAllianceShop["Cost"].Int * itemCount;

		UIMgrMenu.Instance.AddConfirmPopUp(Localization.Get("285"), Common.ConvertLocal("2103", lblName.text, itemCount.ToString(), Common.ConvertCommaNumber(alliancePoint)), CallbackConfirmSupply);
	}

	public void OnChangeBar()
	{
		JSONObject jsonAllianceShop = ScriptManager.sInstance.GetAllianceShop(mItemCode);
		long allianceFunds = UIMgrAlliance.sInstance.mAllianceShop[1].Long;

		// The maximum is computed again from the current funds on every slider change.
		int maxBuy = Mathf.FloorToInt(allianceFunds / jsonAllianceShop["Cost"].Int);
		
		// The slider value runs from 0 to 1 and is scaled by the maximum and rounded down, so 0.55
		// of 10 gives 5.
		int showItemCount = Mathf.FloorToInt(mSlider.value * maxBuy);
		
		ipNum.value = Common.ConvertCommaNumber(showItemCount);

		int alliancePoint = jsonAllianceShop["Cost"].Int * showItemCount;

		UILabel lblSupport = Common.FindChildObject(gameObject,"sprFrame","btnSupply","value").GetComponent<UILabel>();
		
		// The supply button shows the total cost for the chosen count, prefixed with "M ".
		lblSupport.text = ("M "+ Common.ConvertCommaNumber(alliancePoint));
	}

	public void CallbackConfirmSupply(JSONArray data)
	{
		// The count is read again from the label rather than kept from OnClickSupply, so the value
		// at confirmation time is what gets sent.
		int itemCount = 0;
		if (!int.TryParse(lblNum.text.Replace(",", string.Empty), out itemCount))
			return;

		if (itemCount == 0)
			return;
        
        JSONObject jsonParam = new JSONObject();
        jsonParam.Add("itemCode", mItemCode);
        jsonParam.Add("amount", itemCount);

        // Sends the item code and amount; the popup stays open until CallbackAllianceSupplyItem
        // runs.
        Network.sNetwork.Send("allianceSupplyItem", jsonParam, CallbackAllianceSupplyItem);
    }

	public void CallbackAllianceSupplyItem(JSONArray json)
	{
        // Element 0 of the reply is the result code.
        int code = json[0].Int;
		if (code == 0)		// Success
		{
			
			int itemCount = 0;
			if (!int.TryParse(lblNum.text.Replace(",", string.Empty), out itemCount))
				return;
			
			UILabel lblName = Common.FindChildObject(goItem,"lblName").GetComponent<UILabel>();
			UIMgrMenu.Instance.AddInfoPopUp(Common.ConvertLocal("2105", lblName.text, itemCount.ToString()), string.Empty);
			
			// On success the alliance shop is requested again so the displayed funds and stock
			// update.
			UIMgrAlliance.sInstance.RequestAllianceShop(true);
		}
		else if (code == 2)	// GC
		{
			UIMgrMenu.Instance.AddInfoPopUp(Localization.Get("2107"), string.Empty);
		}
        
        // The popup closes for every result code, and codes other than 0 and 2 show no message.
        OnClose();
    }
}
