/*
 * Shows a skill or research icon with its level. SetSkillCode picks the data table from the code's
 * leading digit, loads the row for the level, and sets the frame, icon, level text and name.
 * OnClickSkillIcon puts this instance in the static current field before running eventDelegate, so
 * the handler can read which icon was pressed.
 */
using UnityEngine;
using Boomlagoon.JSON;
public class ControlResearchIcon : MonoBehaviour 
{
	public static ControlResearchIcon current;
	
	public int skillCode = 0;
	public int currentLevel = 0;
	public int maxLevel = 0;
	public EventDelegate eventDelegate;
	
	public JSONObject mData = null;
	private bool isMastered = false;

	void Awake()
	{
		UIButton button = GetComponent<UIButton>();
		button.onClick.Add(new EventDelegate(this.OnClickSkillIcon));
	}
	
	public void SetSkillCode(int skillCode,int level = -1)
	{
		this.skillCode = skillCode;
		// Integer division keeps the leading digit, so 20100001 / 10000000 gives 2 and selects
		// skill data. Any other value uses research data.
		int key = Mathf.FloorToInt(skillCode / 10000000);
		if(key == 2)
		{
			if(level == -1)
				level = GameData.sGameData.GetSkillLevel(skillCode);
			
			mData = ScriptManager.sInstance.GetSkillData(skillCode, level);
			// When no row exists for the level, the row for level-1 is used instead.
			if(mData == null)
			{
				mData = ScriptManager.sInstance.GetSkillData(skillCode, level-1);
			}
		}
		else
		{
			if(level == -1)
				level = GameData.sGameData.GetResearchLevel(skillCode);
			
			mData = ScriptManager.sInstance.GetResearch(skillCode, level);
			if(mData == null)
			{
				mData = ScriptManager.sInstance.GetResearch(skillCode, level-1);
			}
		}
			
		UISprite spr_panel = gameObject.GetComponent<UISprite>();
		UISprite spr_bg = Common.FindChildObject(gameObject, "Sprite").GetComponent<UISprite>();
		
		maxLevel = mData["MaxLevel"].Int;
		// A level at or above MaxLevel counts as mastered and gets the other frame and background
		// sprites.
		if(level >= maxLevel)
		{
			isMastered = true;
			spr_panel.spriteName = "100_panelIconB200";
			spr_bg.spriteName = "base_10";
		}
		else
		{
			isMastered = false;
			spr_panel.spriteName = "100_panelIconS200";
			spr_bg.spriteName = "base_11";
		}
		
		UISprite spr_icon = Common.FindChildObject(gameObject, "icon").GetComponent<UISprite>();
        spr_icon.atlas = KOSResources.sKOSResources.GetAtlas(mData["Atlas"].Str);
		spr_icon.spriteName = mData["Asset"].Str;
		
		
		GameObject panelInfo = Common.FindChildObject(gameObject, "panelInfo");
		UILabel lblLv = Common.FindChildObject(gameObject, "lblLevel").GetComponent<UILabel>();
		
		lblLv.text = level + "/" + maxLevel;
		
		if(panelInfo != null)
		{
			UILabel lblName = Common.FindChildObject(panelInfo, "lblName").GetComponent<UILabel>();

			lblName.text = Localization.Get(mData["Name_Code"].Str);
		}
	}
	
	public void OnClickSkillIcon()
	{
		if(eventDelegate != null)
		{
			// current is set before Execute so the handler can read this icon.
			current = this;
			eventDelegate.Execute();
		}
		
	}
	
	public void SetEnable(bool enable)
	{
		UIButton button = GetComponent<UIButton>();
		button.enabled=enable;
	}
}
