/*
 * Displays one orb slot. SetData finds its child widgets, stores the slot and orb identifiers, and
 * fills the icon, name and ability text. An orb code of 0 shows an empty placeholder from the
 * compact UI atlas, with slot 0 using its own icon and name. Any other code loads the orb row for
 * that level from ScriptManager and lists its non-zero abilities. OnClickSelf does nothing.
 */
using UnityEngine;
using Boomlagoon.JSON;

public class ControlPanelOrb : MonoBehaviour 
{
    public int mHolderSlot;
    public int mSlot;
    public long mOrbID;
    public int mOrbCode;
    public int mOrbLevel;

    public PanelEquipment itemOrb;
    public UILabel lblName;
    public UILabel lblAbility;
	
    #region FUN
    void Awake()
    {
    }
    
    public void SetData(int holderSlot, int slot, long orbID, int orbCode, int orbLevel)
    {
        // The widgets are found again on every call, replacing any references set in the
        // inspector.
        itemOrb = Common.FindChildObject(gameObject, "itemOrb").GetComponent<PanelEquipment>();
        lblName = Common.FindChildObject(gameObject, "bg", "lblName").GetComponent<UILabel>();
        lblAbility = Common.FindChildObject(gameObject, "bg", "lblAbility").GetComponent<UILabel>();
		lblAbility.fontSize = 28;

        mHolderSlot = holderSlot;
        mSlot = slot;
        mOrbID = orbID;
        mOrbCode = orbCode;
        mOrbLevel = orbLevel;
		
		UISprite sprIcon = Common.FindChildObject(itemOrb.gameObject, "icon").GetComponent<UISprite>();
		
		
        if (mOrbCode == 0)
        {
			sprIcon.atlas = KOSResources.sKOSResources.GetAtlas(KOSResources.UI_ATLAS.AT_COMPACT_UI_2);
            if (slot == 0)
            {
                sprIcon.spriteName = "iconOoparts";
                lblName.text = Localization.Get("2575");
            }
            else
            {
                sprIcon.spriteName = "iconOrb";
                lblName.text = Localization.Get("2434");
            }
            lblAbility.text = string.Empty;
        }
        else
        {
			sprIcon.atlas = KOSResources.sKOSResources.GetAtlas(KOSResources.UI_ATLAS.AT_RESEARCH);
            itemOrb.SetCode(orbCode, mOrbLevel, 0);
            JSONObject data = ScriptManager.sInstance.GetOrb(orbCode, mOrbLevel);
            // "[90ff00]...[-]" is NGUI color markup that tints the level text green.
            lblName.text = Localization.Get(data["Name_code"].Str) + " [90ff00]Lv." + mOrbLevel + "[-]";
            lblAbility.text = string.Empty;
            // Columns Ability_1..5 pair with Value_1..5, and zero abilities are skipped. A newline
            // goes only between entries, so two non-zero abilities give two lines such as "Name
            // +12.5%".
            for (int i = 0; i < 5; i++)
            {
                int ability = data["Ability_" + (i + 1)].Int;
                double value = data["Value_" + (i + 1)].Number;
                if (ability == 0)
                    continue;
                JSONObject abilitydata = ScriptManager.sInstance.GetAbility(ability);
                if (lblAbility.text != string.Empty)
                    lblAbility.text += "\n";
                lblAbility.text += Localization.Get(abilitydata["Name_code"].Str) + " +" + value + "%";
            }
        }
    }

    public void OnClickSelf()
    {
    }
    #endregion
}
