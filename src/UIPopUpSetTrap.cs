/*
 * Lets the player set or remove traps on one wall direction. SetData fills labels and the progress
 * bar, and it must run first because the handlers read the stored direction, trap code and
 * maximum. Setting and removing both send a network request handled by UIMgrWall and close the
 * popup at once, without waiting for the reply.
 */
using UnityEngine;
using Boomlagoon.JSON;

public class UIPopUpSetTrap : UIPopUpRoot
{
	public UIProgressBar progressBarTrap;

	public UILabelSlider lblSliderSetTrap;
	public UILabel lblName, lblDesc;
	public UILabel lblTitle;
	public UISprite iconTrap;

	private Common.DIRECTION_CODE mDirectionCode;
	private int mTrapCode;
	private int mMaxSetTrap = 0;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void SetData(int trapCode, Common.DIRECTION_CODE dirCode, int numTrapSize1, int numTrapSize2, int maxSetTrap)
	{
		mDirectionCode = dirCode;
		mTrapCode = trapCode;
		mMaxSetTrap = maxSetTrap;

		// Only the four compass directions set a title; any other code leaves the title unchanged.
		switch (dirCode)
		{
			case Common.DIRECTION_CODE.EAST:
				lblTitle.text = Localization.Get("551")+" "+Localization.Get("2612");
				break;
			case Common.DIRECTION_CODE.WEST:
				lblTitle.text = Localization.Get("552")+" "+Localization.Get("2612");
				break;
			case Common.DIRECTION_CODE.SOUTH:
				lblTitle.text = Localization.Get("553")+" "+Localization.Get("2612");
				break;
			case Common.DIRECTION_CODE.NORTH:
				lblTitle.text = Localization.Get("554")+" "+Localization.Get("2612");
				break;
		}
		
		JSONObject jObj = ScriptManager.sInstance.GetUnit(trapCode);
		
		lblName.text = Localization.Get(jObj["Name_code"].Str);
		lblDesc.text = Localization.Get(jObj["Desc_code"].Str);
		iconTrap.spriteName = jObj["Asset"].Str;
		
		// The slider's upper bound is the maximum number of traps for this wall.
		lblSliderSetTrap.maxValue = maxSetTrap;

		// The bar stays at 0 and does not respond when nothing is set or the maximum is 0, so a
		// zero maximum is never divided by.
		if ((numTrapSize1 + numTrapSize2) == 0 || maxSetTrap == 0)
		{
			progressBarTrap.value = 0;
			progressBarTrap.GetComponent<Collider>().enabled = false;
		}
		else
		{
			// The bar shows numTrapSize2 against the maximum, for example 30 of 120 gives 0.25.
			progressBarTrap.value = (float)numTrapSize2 / (float)maxSetTrap;
			progressBarTrap.GetComponent<Collider>().enabled = true;
		}
	}

	public void OnClickDoTrapSet()
	{
		int trapSize = lblSliderSetTrap.currentValue;
		// A count of 0 shows an info message and leaves the popup open.
		if (trapSize == 0)
		{
			UIMgrMenu.Instance.AddInfoPopUp(Localization.Get("2130"), string.Empty);
			return;
		}
		
		JSONObject jsonSetTrap = new JSONObject();
		// The values are sent as doubles, including the direction enum cast through int.
		jsonSetTrap.Add("dirCode", (double)(int)mDirectionCode);
		jsonSetTrap.Add("trapCode", (double)mTrapCode);
		jsonSetTrap.Add("trapSize", (double)trapSize);
		
		Network.sNetwork.Send("setTrap", jsonSetTrap, UIMgrWall.sInstance.CallbackSetTrap);

        OnClose();
	}

	public void OnClickTrapRemoveAll()
	{
		// Defaults to the text for key 553, which covers direction codes outside the switch.
		string dirCodeText = Localization.Get("553");

		switch (mDirectionCode)
		{
			case Common.DIRECTION_CODE.EAST:
				dirCodeText = Localization.Get("551");
				break;
			case Common.DIRECTION_CODE.WEST:
				dirCodeText = Localization.Get("552");
				break;
			case Common.DIRECTION_CODE.SOUTH:
				dirCodeText = Localization.Get("553");
				break;
			case Common.DIRECTION_CODE.NORTH:
				dirCodeText = Localization.Get("554");
				break;
		}

		// Nothing is removed until the player confirms; CallbackConfirmUnSet then sends the
		// request.
		UIMgrMenu.Instance.AddConfirmPopUp(Localization.Get("285"), Common.ConvertLocal("3233", dirCodeText), CallbackConfirmUnSet);
	}

	private void CallbackConfirmUnSet(JSONArray data)
	{
		JSONObject jsonRemoveTrap = new JSONObject();
		jsonRemoveTrap.Add("dirCode", (double)(int)mDirectionCode);
		
		Network.sNetwork.Send("removeAllTraps", jsonRemoveTrap, UIMgrWall.sInstance.CallbackRemoveAllTraps);
        OnClose();
	}

	public void OnClickTrapAbility()
	{
		UIMgrWall.sInstance.OnClickTrapAbility();
		OnClose();
	}


	/// <summary>
	/// Reads the typed count from the slider's label, treats empty text as 0 and strips commas, so
	/// "1,250" becomes 1250.
	/// </summary>
	public void OnInputTrap()
	{
		string strTrapCount = lblSliderSetTrap.GetComponent<UILabel>().text;
		if( strTrapCount == string.Empty)
			strTrapCount = "0";
		
		strTrapCount = strTrapCount.Replace(",",string.Empty);
		// Text other than digits and commas makes int.Parse throw here.
		int inputValue = int.Parse(strTrapCount);
		// A value above the maximum writes the maximum back into both the label and the input
		// field.
		if (inputValue > mMaxSetTrap)
		{
			strTrapCount = lblSliderSetTrap.maxValue.ToString();
			
			lblSliderSetTrap.GetComponent<UILabel>().text = strTrapCount;
			
			UIInput ipNum = Common.FindChildObject(gameObject,"sprFrame","mid","panelCount").GetComponent<UIInput>();
			ipNum.value = strTrapCount;
		}
		
		// The bar is the parsed value over the slider maximum, for example 60 of 120 gives 0.5.
		progressBarTrap.value = (float)inputValue / (float)lblSliderSetTrap.maxValue;
	}
}
