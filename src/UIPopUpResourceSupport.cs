/*
 * Lets the player send up to six kinds of resource to another player's tile, charging a tax shown
 * as a percentage. Start reads the carry cap and tax rate and fills the labels. It limits each
 * slider to the smaller of the owned amount and the cap, and makes each slider write its value
 * into its matching text input. OnChangeResouceAmount turns typed amounts into slider positions.
 * UpdateResource totals the sliders, shows the carry and tax, and trims the other sliders when the
 * total passes the cap. OK opens a confirm popup whose callback sends "marchToResourceSupport" and
 * closes; the static sInstance is cleared on cancel and on send.
 */
using UnityEngine;
using Boomlagoon.JSON;

public class UIPopUpResourceSupport : UIPopUpRoot
{
	public static UIPopUpResourceSupport sInstance;
	public UILabel[] lblRes;
	[SerializeField]
	UILabelSlider[] mListLabelSliders=null;
	[SerializeField]
	UISlider[] mListSliders=null;
	[SerializeField]
	UIInput[] mInputNum=null;

	public UILabel lblTaxRate;
	public UILabel lblTax;
	public UILabel lblMaxCarry;
	public UILabel lblCarry;
	public UILabel lblTime;
	public UILabel lblMarchSpeedBooster;
	/// <summary>
	/// A whole percentage, because the booster rate is cast to int; UpdateResource uses it only to
	/// display the tax.
	/// </summary>
	int taxRate = 0;

    /// <summary>
    /// Start overwrites this value from the booster before anything reads it.
    /// </summary>
    int numMaxCarry = 50000;

	CommonData.Location mTargetPos;

	// Use this for initialization
	protected void Start () {
		sInstance = this;

        numMaxCarry = (int)GameData.sGameData.GetBoosterRate3(Common.ABILITY_CODE.MAX_SUPPORT_CARRY);
        taxRate = (int)GameData.sGameData.GetBoosterRate3(Common.ABILITY_CODE.RESOURCE_SUPPORT_TAX);

        // Indexes 0 to 5 of lblRes, mListLabelSliders, mListSliders and mInputNum, so each array
        // needs at least six entries.
        for (int i = 0; i < 6;i++)
		{
            System.Int64 value = GameData.sGameData.GetResource((Common.RES_IDX)i);

			lblRes[i].text = Common.ConvertResource(value);

            // Caps the slider at whichever is smaller: the amount owned or the carry cap. With
            // 80,000 owned and a 50,000 cap, the maximum is 50,000.
            if (numMaxCarry < value)
                mListLabelSliders[i].maxValue = numMaxCarry;
            else
                mListLabelSliders[i].maxValue = (int)value;

			mListLabelSliders[i].valuePerOne = 1;

            mListLabelSliders[i].type = (int)UILabelSlider.TYPE.Resource_Support;

            UILabel lblSliderValue = mListLabelSliders[i].GetComponent<UILabel>();

            lblSliderValue.text = "0";

            GameObject goThumb = Common.FindChildObject(mListSliders[i].gameObject,"Thumb");

            goThumb.SetActive(true);

			// Finds the slider's row by reference and copies its current value into that row's
			// text input, keeping the typed and slid amounts in step.
			mListLabelSliders[i].OnChangeValueListner = (UILabelSlider s) => {
                for (int j = 0; j < mListLabelSliders.Length; j++)
                {
                    if (mListLabelSliders[j] == s)
                    {
                        mInputNum[j].value = s.currentValue.ToString();
                    }
                }
			};
		}

		lblTaxRate.text = Localization.Get("1053") + ":" + taxRate + "%";
		lblTax.text = "0";
        lblMaxCarry.text = Localization.Get("336") + ":" + Common.ConvertCommaNumber(numMaxCarry);
		lblCarry.text = "0";

		UILabel lblTitle = Common.FindChildObject(this.gameObject, "bg_withBanner", "banner", "labelTitle").GetComponent<UILabel>();
		lblTitle.text = mParam2+" " + Localization.Get("1051");

		// Elements 7 and 8 of mParam3 are the target's x and y; mParam2 is the name shown in the
		// title and in the confirm text.
		JSONArray param = mParam3;
		int toX = param[7].Int;
		int toY = param[8].Int;

        // Straight-line distance in tiles from the player's own field tile to the target.
        float dist = Mathf.Sqrt(Mathf.Pow(GameData.sGameData.myFieldTile[(int)CommonData.eMapFieldTile.X].Int - toX, 2f)
                      + Mathf.Pow(GameData.sGameData.myFieldTile[(int)CommonData.eMapFieldTile.Y].Int - toY, 2f));

        int addSpeed = 8;

        // With a fixed speed of 8, this works out to dist × 12.5 seconds, floored; a distance of
        // 10 gives 125 seconds. The speed booster is only displayed, not used in this figure.
        int sec = Mathf.FloorToInt(dist / 0.1f * (10f / addSpeed));

        lblTime.text = Common.ConvertSecToTimeString(sec, Common.CONVERT_SEC_TYPE.TYPE1);

        double boosterRate = GameData.sGameData.GetBoosterRate2(Common.ABILITY_CODE.RESOURCE_SUPPORT_SPEED);
        if (boosterRate == 0d)
        {
            lblMarchSpeedBooster.text = "0%";
        }
        else
        {
            // The percent format multiplies by 100, so a rate of 0.15 shows "+15.00%".
            lblMarchSpeedBooster.text = string.Format("+{0:0.00%}", boosterRate);
        }

		// Kept for the x2/y2 fields of the request.
		mTargetPos = new CommonData.Location(toX, toY);
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void OnClickCancel()
	{
        sInstance = null;
		OnClose ();
	}

	public void OnClickOK()
	{
        int total = 0;
		JSONArray json = new JSONArray();
		for (int i = 0; i < mListLabelSliders.Length; i++) {
			UILabelSlider refSlider = mListLabelSliders [i];
			if (refSlider == null)
				continue;
			total += refSlider.currentValue;
			json.Add (refSlider.currentValue);
		}

        // An all-zero selection shows a message and sends nothing; the amounts are read again in
        // the confirm callback.
        if (total == 0)
        {
            //运输附带的资源不能为空，条件不足
            UIMgrMenu.Instance.AddInfoPopUp(Localization.Get("419"), string.Empty, null);
        }
        else
        {
            //确定要向{0}运输资源并设施吗？
            UIMgrMenu.Instance.AddConfirmPopUp(
                Localization.Get("285"),
                Common.ConvertLocal("420", mParam2),
                CallbackConfirmResourceSupport);
        }
	}

	/// <summary>
	/// Reads the slider values again at confirm time and skips null sliders, so the resource array
	/// follows slider order. long.Parse throws if mParam is not numeric.
	/// </summary>
	public void CallbackConfirmResourceSupport(JSONArray data)
	{
		JSONArray param = new JSONArray();
		for (int i = 0; i < mListLabelSliders.Length; i++) {
			UILabelSlider refSlider = mListLabelSliders [i];
			if (refSlider == null)
				continue;
			param.Add (refSlider.currentValue);
		}
        
		JSONObject json =  new JSONObject ();
		json.Add("toUID",long.Parse (mParam));
		json.Add("resource",param);
		json.Add("shogunID",0d);
        json.Add("empireCode", GameData.sGameData.GetMyEmpireCode());
        json.Add("x2", mTargetPos.x);
        json.Add("y2", mTargetPos.y);
		Network.sNetwork.Send ("marchToResourceSupport", json, CallbackMarchToResourceSupport);

        // The popup closes right after sending, without waiting for the server's reply.
        sInstance = null;
        OnClose();
    }

	//资源运输结果处理回调
	public void CallbackMarchToResourceSupport(JSONArray json)
	{
		// The first element is the result code; 0 means success and shows nothing.
		switch ((int)json[0].Number)
		{
		case 0:
			break;
		case 10: //运输附带的资源不能为空，条件不足
			UIMgrMenu.Instance.AddInfoPopUp(Localization.Get("419"),string.Empty, null);
			break;
		case 20: //派出数量不能为空，条件不足
			UIMgrMenu.Instance.AddInfoPopUp(Localization.Get("4010"),string.Empty, null);
			break;
		case 99: //目标已处于隐身状态,不可用
			UIMgrMenu.Instance.ShowPanelNotAvailable(Localization.Get("3916"));
			break;
		default: //由于未知原因，派出行军失败，请稍后重试
			UIMgrMenu.Instance.AddInfoPopUp(Localization.Get("2177"),string.Empty, null);
			break;
		}
	}

	/// <summary>
	/// Adds up the slider values and sets each resource label to owned minus chosen. It then shows
	/// the carry and a tax of carry × rate / 100, so 30,000 at 10% shows 3,000. It returns true
	/// when the total is within the cap. Otherwise it puts the excess in numOver and returns false.
	/// </summary>
	public bool UpdateResource(UILabelSlider lblSlider,out float numOver )
	{
		float newCarry = 0;

		for (int i = 0; i < mListLabelSliders.Length; i++) {
			
			UILabelSlider refSlider = mListLabelSliders [i];

			if (refSlider == null)
				continue;

			newCarry += refSlider.currentValue;
					
			System.Int64 owned = GameData.sGameData.GetResource((Common.RES_IDX)i);
			lblRes[i].text = Common.ConvertResource(owned - refSlider.currentValue);
		
		}

		lblCarry.text = Common.ConvertCommaNumber(newCarry);
		lblTax.text = Common.ConvertCommaNumber(newCarry * taxRate/100.0f);


		if(newCarry > numMaxCarry)	//초과했다
		{
			numOver = newCarry - numMaxCarry;
			newCarry = numMaxCarry;

			// When the moved slider is given, the excess is taken from the other sliders in
			// proportion to their values and the moved slider keeps its own. If the others are all
			// at zero, nothing is trimmed.
			if(lblSlider != null)
			{
				int total = 0;
				for(int j=0; j < mListLabelSliders.Length; j++)
				{
					if(mListLabelSliders[j] != lblSlider)
					{
						total += mListLabelSliders[j].currentValue;
					}
				}

				if(total>0)
				{
					float leftToTrim = numOver;
					for (int j = 0; j < mListLabelSliders.Length; j++) {
					
						if(mListLabelSliders[j] != lblSlider)
						{
							float ratio = (float)mListLabelSliders[j].currentValue/(float)total;

							// With others at 20,000 and 10,000, 10,000 over removes 6,666 and
							// 3,333. Flooring can leave a few units untrimmed, and leftToTrim keeps the
							// total removed at or below numOver.
							int subValue = Mathf.FloorToInt(numOver*ratio);
							if(subValue>leftToTrim)
								subValue = (int)leftToTrim;

							leftToTrim -= subValue;

							// Moves the slider to match its new value, normalised to 0–1; a zero
							// maximum is skipped to avoid dividing by zero.
							mListLabelSliders [j].currentValue -= subValue;
							if (mListLabelSliders [j].maxValue > 0)
								mListSliders [j].value =	(float)mListLabelSliders [j].currentValue / (float)mListLabelSliders [j].maxValue;

							if(leftToTrim<=0)
								break;

						}
					}
				}
			}

			// Shows the cap rather than the raw total, even when flooring has left a few units
			// untrimmed.
			lblCarry.text = Common.ConvertCommaNumber(newCarry);

			return false;
		}
		else
		{		
			numOver = 0;
			lblCarry.text = Common.ConvertCommaNumber(newCarry);
		}
		

		return true;
	}

	/// <summary>
	/// UIInput.current is the input that fired. Each row's text is read with commas removed, and
	/// blank text counts as 0. The amount is clamped to the slider maximum. For the edited input
	/// only, it is also clamped so that it plus the other inputs stays within the cap: with a
	/// 50,000 cap, 35,000 elsewhere and 20,000 typed, it becomes 15,000. Text that does not parse
	/// leaves the row unchanged.
	/// </summary>
	public void OnChangeResouceAmount()
	{
		UIInput input = UIInput.current;

		if(mListLabelSliders!=null && mListSliders!=null)
		{
			for (int i = 0; i < mListLabelSliders.Length; i++) {

				UILabelSlider lblSlider = mListLabelSliders [i];

				if(lblSlider != null && mInputNum[i] != null)
				{
					string strAmount = mInputNum [i].value.Replace (",", string.Empty);

					if (strAmount == string.Empty)
						strAmount = "0";

					int amount = 0;				
					if (int.TryParse (strAmount, out amount)) {
						// When maxValue is 0, any positive amount divides to infinity, which is
						// greater than 1, so the amount is clamped to 0.
						float value = (float)amount / (float)lblSlider.maxValue;
						if(value >1.0f){
							amount = lblSlider.maxValue;
							mInputNum[i].value = amount.ToString();
						}
						if(input == mInputNum[i]){
							int resAmount = calcResourceAmountFromInput(input);
							if(resAmount + amount > numMaxCarry){
								amount = numMaxCarry - resAmount;
								mInputNum[i].value = amount.ToString();
							}
						}

						if (lblSlider.maxValue > 0) {
							value = (float)amount / (float)lblSlider.maxValue;
							// Moves the slider and fires OnChangeValue only when the position
							// actually changes, so an unchanged row triggers no further updates.
							if (value != mListSliders [i].value) {
								mListSliders [i].value = value;

								mListLabelSliders [i].OnChangeValue ();
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Adds up the parsed text of every input except ignoreInput; a null ignoreInput skips none,
	/// and text that does not parse adds 0.
	/// </summary>
	int calcResourceAmountFromInput(UIInput ignoreInput = null){
		int total = 0;
		for (int i = 0; i < mInputNum.Length; i++) 
		{
			if(mInputNum[i] != null)
			{
				if(ignoreInput == null || ignoreInput != mInputNum[i]){
					string strCount = mInputNum [i].value.Replace (",", string.Empty);
					if (strCount == string.Empty)
						strCount = "0";

					int count = 0;
					if (int.TryParse (strCount, out count)) {
						total += count;
					}
				}
			}		
		}
		return total;
	}
}
