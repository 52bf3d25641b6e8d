/*
 * Fills one item slot's icon, frame, labels and count from a numeric code. SetCode looks the code
 * up as an item, then a material, then an orb, then equipment, stopping at the first hit. It then
 * sets the icon, the graded frame, the amount text, the localized name and an "xN" count from the
 * record found. SetVip overwrites the icon and frame with fixed sprites and hides the amount
 * label.
 */
using UnityEngine;
using Boomlagoon.JSON;

public class ControlItemConsumable : MonoBehaviour
{
	#region PUBLIC
	public int mCode;
	public JSONObject mData;	
	#endregion
	#region UNITY_CALLBACKS
	void Awake()
	{
	}
	#endregion
	#region PUBLIC_FUNCTIONS
	public void SetCode(int code, bool isBooster = false, int amount = 0)
	{
		mCode = code;
		
		// When the code is found as an item, the icon atlas is left as the prefab has it; only the
		// fallback steps below change it.
		mData = ScriptManager.sInstance.GetItem(code);		
		
		UISprite spr = Common.FindTransform( gameObject.transform, "icon" ).gameObject.GetComponent<UISprite>();
		UISprite baseSpr = Common.FindTransform( gameObject.transform, "base" ).gameObject.GetComponent<UISprite>();
		
		// Each fallback sets the atlas before its lookup, so the atlas that stays is the one from
		// the step that succeeded. For example, a code found only as an orb gets the research
		// atlas here, then the compact UI atlas in the next step, and keeps that one.
		if( mData == null )
		{
			spr.atlas = KOSResources.sKOSResources.GetAtlas(KOSResources.UI_ATLAS.AT_RESEARCH);
			// This frame is only a default, and a "Grade" field in the record replaces it below.
			// For example, amount 3 gives "base_3", but Grade 2 turns it into "base_2".
			baseSpr.spriteName = "base_" + amount;
			mData = ScriptManager.sInstance.GetMaterial( code );
		}
		
		if( mData == null )
		{
			spr.atlas = KOSResources.sKOSResources.GetAtlas(KOSResources.UI_ATLAS.AT_COMPACT_UI_2);
			baseSpr.spriteName = "base_" + amount;
			mData = ScriptManager.sInstance.GetOrb( code, 1 );
		}
		
		if( mData == null )
		{
			spr.atlas = KOSResources.sKOSResources.GetAtlas(KOSResources.UI_ATLAS.AT_RESEARCH);
			baseSpr.spriteName = "base_" + amount;
			mData = ScriptManager.sInstance.GetEquipment( code, 1 );
		}
		
		if(isBooster == true)
		{
			// Booster icons are named from the code itself, not from the record's "Asset" field.
			spr.spriteName = "icon_booseter_" + code;
		}
		else
		{
			spr.spriteName = mData["Asset"].Str;
		}
		
		if( mData["Grade"] != null )
		{
			baseSpr.spriteName = "base_" + mData["Grade"].Int;
		}
		
		string countStr = string.Empty;
        if( mData["Amount_Text1"] != null ) {
            countStr = mData["Amount_Text1"].Str;
        }

        // A "-" in the data is treated like no text, so the label is shown empty.
        if (countStr == "-" || countStr == string.Empty) {
			countStr = string.Empty;
        }
		
		if (Common.FindTransform( gameObject.transform, "lblAmount1" ) != null) {
			UILabel lblAmount = Common.FindTransform( gameObject.transform, "lblAmount1" ).gameObject.GetComponent<UILabel>();
			lblAmount.text = countStr;
		}		
		
		GameObject goName = Common.FindChildObject( gameObject, "panelName", "Label" );
		if( goName != null )
		{
			// The name key is read from "Name_Code" and falls back to "Name_code" for records that
			// use the other casing.
			goName.GetComponent<UILabel>().text = Localization.Get( ( mData["Name_Code"] ?? mData["Name_code"] ).Str );
		}

		// When amount is zero or negative, the count panel keeps whatever active state it already
		// had.
		if( amount > 0 )
        {
            GameObject amountObj = Common.FindChildObject(this.gameObject, "panelAmount");
			
			if( amountObj != null )
            {
                UILabel label = Common.FindChildObject(amountObj, "Label").GetComponent<UILabel>();
                label.text = "x" + amount;
                amountObj.SetActive(true);
            }
        }
	}
	
	public void SetVip(bool isVipActive)
	{
        UISprite spr = Common.FindTransform(gameObject.transform, "icon").gameObject.GetComponent<UISprite>();

        spr.spriteName = "icon_10101097";

        UISprite baseSpr = Common.FindTransform( gameObject.transform, "base" ).gameObject.GetComponent<UISprite>();

        baseSpr.spriteName = "base_10";

        GameObject obj = Common.FindChildObject(gameObject, "lblAmount1");
        obj.SetActive(false);
    }
	#endregion
}
