/*
 * Shows a resource tile popup from mParam3, which carries tile type, level, kingdom, map X and Y,
 * an amount taken from the maximum and a march ID at indices 0 to 6. Start hides the UIPanel and
 * requests the event list; its callback requests the current weekly event and re-enables the
 * panel, and the inner reply fills or collapses the event section. Start also rebuilds the shared
 * currentFieldTile and loads the tile's resource row, which Refresh needs. Update calls Refresh
 * every frame to keep a gathering march's progress live, and the click handlers open menus through
 * UIMgrMenu and close the popup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Boomlagoon.JSON;

public class UIPopUpResourceObj : UIPopUpRoot
{
	public UILabel lblName;
	public UILabel lblResource;
	public UILabel lblLocation;
	public ShogunIconCard iconShogun;
	public UILabel lblKingdomName;
	public UIProgressBar bar;
	public UILabelSlider lblTime;
	public UILabel lblCollectResource;
	public GameObject panelContent;
	[SerializeField] private UIWidget eventFrame;
	[SerializeField] private UIButton eventLinkIconButton;
	[SerializeField] private UITexture eventLinkIconTexture;
	/// <summary>
	/// Slot 0 shows the material the event needs, slot 1 the tile's resource and slot 2 a random
	/// collectable material.
	/// </summary>
	[SerializeField] private UISprite[] eventRewardIcons;

	/// <summary>
	/// Stays null when param[6] is 0; Refresh then skips the shogun, name, bar and time parts.
	/// </summary>
	private CommonData.MarchInfo mMarchInfo;
	
	/// <summary>
	/// Resource row for the tile type, keyed by level as a string; if the lookup returns null,
	/// Start and Refresh stop early.
	/// </summary>
	JSONObject resourceData;

	/// <summary>
	/// Destroys the texture that SetWeeklyEventIcon downloaded.
	/// </summary>
	private void OnDestroy()
	{
		if (eventLinkIconTexture.mainTexture)
			Destroy(eventLinkIconTexture.mainTexture);
	}

	System.Collections.IEnumerator SetWeeklyEventIcon (string url)
	{
		var www = new WWW(url);
		yield return www;
		eventLinkIconTexture.mainTexture = www.texture;
	}

	public void CallbackGetEventList(Boomlagoon.JSON.JSONArray json)
	{
		Boomlagoon.JSON.JSONArray param = mParam3;
		var tileType = param[0].Int;
		Network.sNetwork.Send("getCurrentWeeklyEvent", new Boomlagoon.JSON.JSONObject(), (j) =>
			{				
				// The reply can arrive after these objects are destroyed; they then compare equal
				// to null and nothing is done.
				if (eventLinkIconButton == null || eventLinkIconTexture == null)
					return;

				// The event section shows only when the tile type is not 507, the reply's second
				// element is non-empty and its index 1 is 2.
				bool eventAvailable = (tileType != 507 && j[1].Array.Length != 0 && j[1].Array[1].Int == 2);

				if (eventAvailable == false)
				{
					// A bottom anchor of 0 collapses the space the event section takes; when shown
					// it is set to -315.
					eventFrame.bottomAnchor.absolute = 0;
					eventFrame.gameObject.SetActive(false);
					eventLinkIconButton.gameObject.SetActive(false);
					return;
				}
				eventLinkIconButton.gameObject.SetActive(true);
				eventFrame.gameObject.SetActive(true);
				eventFrame.bottomAnchor.absolute = -315;
				// The icon URL is the CDN address plus the EventIconAsset of the event trade row,
				// which is looked up again just below.
				StartCoroutine(SetWeeklyEventIcon(LoadAssetManager.Instance.getCDNAddress() + ScriptManager.sInstance.GetEventItemTrade(j[1].Array[2].Int, 1)["EventIconAsset"].Str));
				int eventCode = j[1].Array[2].Int;
				Boomlagoon.JSON.JSONObject data = ScriptManager.sInstance.GetEventItemTrade(eventCode, 1);
				int itemNeededCode = data["need_code_0"].Int;
				Boomlagoon.JSON.JSONObject itemNeeded = ScriptManager.sInstance.GetMaterial(itemNeededCode);
				eventRewardIcons[0].atlas = KOSResources.sKOSResources.GetItemAtlas(itemNeededCode);
				eventRewardIcons[0].spriteName = itemNeeded == null ? null : itemNeeded["Asset"].Str;
				eventRewardIcons[1].atlas = KOSResources.sKOSResources.GetItemAtlas(2);

				// Resource types 1 to 6 use icons 10100001 to 10100006, resource_7 uses 10100009,
				// and other types leave the sprite as it was.
				switch ((Common.TILE_TYPE)tileType)
				{
					case Common.TILE_TYPE.resource_1:
						eventRewardIcons[1].spriteName = ("icon_10100001");
						break;
					case Common.TILE_TYPE.resource_2:
						eventRewardIcons[1].spriteName = ("icon_10100002");
						break;
					case Common.TILE_TYPE.resource_3:
						eventRewardIcons[1].spriteName = ("icon_10100003");
						break;
					case Common.TILE_TYPE.resource_4:
						eventRewardIcons[1].spriteName = ("icon_10100004");
						break;
					case Common.TILE_TYPE.resource_5:
						eventRewardIcons[1].spriteName = ("icon_10100005");
						break;
					case Common.TILE_TYPE.resource_6:
						eventRewardIcons[1].spriteName = ("icon_10100006");
						break;
					case Common.TILE_TYPE.resource_7:
						eventRewardIcons[1].spriteName = ("icon_10100009");
						break;
				}

				Boomlagoon.JSON.JSONArray materials = ScriptManager.sInstance.GetCollectableMaterialsID(1);
				// A new random material is drawn each time the reply arrives, so the third icon
				// can differ between openings.
				itemNeededCode = materials[UnityEngine.Random.Range(0, materials.Length)].Int;
				itemNeeded = ScriptManager.sInstance.GetMaterial(itemNeededCode); 
				eventRewardIcons[2].atlas = KOSResources.sKOSResources.GetItemAtlas(itemNeededCode);
				eventRewardIcons[2].spriteName = itemNeeded == null ? null : itemNeeded["Asset"].Str;

			}, null, true, true, false);
		// Runs right after the Send call, before the weekly event reply, so the popup is shown
		// while the event section may still change.
		GetComponent<UIPanel>().enabled = true;
	}
	public void OnClickEventLinkIcon()
	{
		UIMgrMenu.Instance.OnClickEventInfoWeekly();
	}
	
	void Start ()
	{
		GetComponent<UIPanel>().enabled = false;
		var json = new Boomlagoon.JSON.JSONObject();
		Network.sNetwork.Send("getEventList", json, CallbackGetEventList, null, true, true, false);


		Boomlagoon.JSON.JSONArray param = mParam3;

		int tileType	= param [0].Int;	
		int lv			= param [1].Int;	
		int kingdomID	= param [2].Int;	
		int mapX		= param [3].Int;	
		int mapY		= param [4].Int;	
		int curResource	= param [5].Int;	
		long marchID	= param [6].Long;
		
		// Rebuilt as eight entries: map X at 1, map Y at 2, kingdom ID at 7 and zeros elsewhere;
		// slot 5 gets the name text unless the resource lookup fails.
		GameData.sGameData.currentFieldTile = new Boomlagoon.JSON.JSONArray();
		GameData.sGameData.currentFieldTile.Add(0);
		GameData.sGameData.currentFieldTile.Add(mapX);
		GameData.sGameData.currentFieldTile.Add(mapY);
		GameData.sGameData.currentFieldTile.Add(0);
		GameData.sGameData.currentFieldTile.Add(0);
		GameData.sGameData.currentFieldTile.Add(0);
		GameData.sGameData.currentFieldTile.Add(0);
		GameData.sGameData.currentFieldTile.Add(kingdomID);
		
		resourceData = ScriptManager.sInstance.GetResource(tileType);
		if(resourceData == null)
			return ;
		
		switch((Common.TILE_TYPE)tileType)
		{
		case Common.TILE_TYPE.resource_1: lblName.text = Localization.Get("1863")+ " Lv."+lv;	break;
		case Common.TILE_TYPE.resource_2: lblName.text = Localization.Get("1864")+ " Lv."+lv;	break;
		case Common.TILE_TYPE.resource_3: lblName.text = Localization.Get("1865")+ " Lv."+lv;	break;
		case Common.TILE_TYPE.resource_4: lblName.text = Localization.Get("1866")+ " Lv."+lv;	break;
		case Common.TILE_TYPE.resource_5: lblName.text = Localization.Get("1867")+ " Lv."+lv;	break;
		case Common.TILE_TYPE.resource_6: lblName.text = Localization.Get("1868")+ " Lv."+lv;	break;
		case Common.TILE_TYPE.resource_7: lblName.text = Localization.Get("1869")+ " Lv."+lv;	break;
		}
		GameData.sGameData.currentFieldTile[5] = lblName.text;
		lblLocation.text = "E:"+kingdomID + " X:"+mapX + " Y:"+mapY;
		
		
		// The remainder is the level's maximum minus param[5], floored at 0: a maximum of 1000 and
		// 300 in param[5] show 700 / 1000.
		int maxResource = resourceData[lv.ToString()].Int;
		curResource = maxResource - curResource;
		if(curResource < 0)	curResource = 0;
		
		if(marchID != 0)
		{
			mMarchInfo = UIMgrMenu.Instance.GetMarchInfo(marchID);
			Refresh();
		}
		else
		{
			lblResource.text = Common.ConvertCommaNumber(curResource) +" / "+ Common.ConvertCommaNumber(maxResource);
		}

		UISprite menuIconFrame = Common.FindChildObject(gameObject, new string[]{"midFrame","frame","icon"}).GetComponent<UISprite>();
		menuIconFrame.spriteName = "icon_"+tileType;
	}
	
	void Refresh()
	{
		Boomlagoon.JSON.JSONArray param = mParam3;
		
		int tileType	= param [0].Int;	
		int lv			= param [1].Int;	
		int kingdomID	= param [2].Int;	
		int mapX		= param [3].Int;	
		int mapY		= param [4].Int;	
		int curResource	= param [5].Int;	
		
		// Without resource data, as in Start, the labels stay unset.
		if(resourceData == null)
			return;
		int maxResource = resourceData[lv.ToString()].Int;
		
		if(iconShogun != null && mMarchInfo != null)
		{
			iconShogun.SetShogunCode(mMarchInfo.mShogunCode);
		}
		if(lblKingdomName != null && mMarchInfo != null)
		{
			lblKingdomName.text = mMarchInfo.mName;
		}
		
		// Stays 0 without a march or bar, so the remainder is then just maximum minus param[5].
		int collectRes = 0;
		if(bar != null && mMarchInfo != null)
		{
			GameObject btnAttack = Common.FindChildObject(gameObject, new string[]{"contentFrame","btnAttack"});
			GameObject btnScout = Common.FindChildObject(gameObject, new string[]{"contentFrame","btnScout"});
			
			// Your own march hides attack and scout and sets anchors -480 and 80; an allied march
			// keeps both buttons visible but disabled, with anchors unchanged; anyone else's shows
			// both with anchors -420 and 140.
			if(mMarchInfo.mKingdomID == GameData.sGameData.GetMyKingdomID())
			{
				btnAttack.SetActive(false);
				btnScout.SetActive(false);
				
				panelContent.GetComponent<UIWidget>().topAnchor.absolute = -480;
				panelContent.GetComponent<UIWidget>().bottomAnchor.absolute = 80;
			}
			else if(mMarchInfo.mAllianceID != 0 &&
			        mMarchInfo.mAllianceID == GameData.sGameData.GetMyAllianceID())
			{
				UIButton disableBtn = btnAttack.GetComponent<UIButton>();
				disableBtn.enabled = false;
				disableBtn.SetState(UIButtonColor.State.Disabled, true);
				
				disableBtn = btnScout.GetComponent<UIButton>();
				disableBtn.enabled = false;
				disableBtn.SetState(UIButtonColor.State.Disabled, true);
			}
			else
			{
				btnAttack.SetActive(true);
				btnScout.SetActive(true);
				
				panelContent.GetComponent<UIWidget>().topAnchor.absolute = -420;
				panelContent.GetComponent<UIWidget>().bottomAnchor.absolute = 140;
			}
			
			// Progress is elapsed DB time over the march duration: a march from 1000 to 4600 read
			// at 2800 gives 0.5.
			bar.value = (float)(GameData.sGameData.GetDBTimestamp() - mMarchInfo.mMyMarchStartTime) / 
				(float)(mMarchInfo.mMyMarchFinishTime - mMarchInfo.mMyMarchStartTime);
			
			// The popup closes when progress is full.
			if ((float)(GameData.sGameData.GetDBTimestamp() - mMarchInfo.mMyMarchStartTime) / (float)(mMarchInfo.mMyMarchFinishTime - mMarchInfo.mMyMarchStartTime) >= 1f)
				OnClose();
			
			lblTime.type = 3;
			lblTime.maxValue = (int)(mMarchInfo.mMyMarchFinishTime - mMarchInfo.mMyMarchStartTime);
			
			// Gathered amount is duration times mSpeed divided by 3600 times progress: duration
			// 7200, mSpeed 500 and progress 0.5 give 500.
			collectRes = (int)((mMarchInfo.mMyMarchFinishTime - mMarchInfo.mMyMarchStartTime) * mMarchInfo.mSpeed / 3600f * bar.value);
		}
		
		if(lblCollectResource != null)
		{
			// The gathered amount is also subtracted here, floored at 0, and this label has no
			// spaces around the slash, unlike the one set in Start.
			curResource = maxResource - curResource - collectRes;
			if(curResource < 0)	curResource = 0;
			
			lblCollectResource.text = Common.ConvertCommaNumber(collectRes);
			lblResource.text = Common.ConvertCommaNumber(curResource) +"/"+ Common.ConvertCommaNumber(maxResource);
		}
	}
	
	void Update ()
	{
		// Running Refresh each frame keeps the bar, time and remainder current, and closes the
		// popup once progress reaches 1.
		Refresh();
	}
	
	public void OnClickCollect()
	{
		UIMgrMenu.Instance.AddPopUp(Common.UI_ID.READY_TO_MARCH, 4+string.Empty, string.Empty);
		OnClose();
	}
	
	public void OnClickAttack()
	{
		// Reads mMarchInfo, which Start sets only when param[6] is non-zero.
		GameData.sGameData.mTargetMarchID = mMarchInfo.mMarchID;
		UIMgrMenu.Instance.AddPopUp(Common.UI_ID.READY_TO_MARCH, (int)Common.SQUAD_TYPE.OCCUPY+string.Empty, string.Empty);
		OnClose();
	}
	
	public void OnClickAddBookmark()
	{
		UIMgrMenu.Instance.OnClickAddFavorite();
		OnClose();
	}
	
	public void OnClickScout()
	{
		UIMgrMenu.Instance.OnClickScout();
		OnClose();
	}
}
