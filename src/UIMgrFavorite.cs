/*
 * Shows the bookmark list in three tabs: all rows, rows whose element 5 is 0, and rows whose
 * element 5 is 1. Refresh asks the server for the list. Its callback puts the player's own tile
 * and three fixed locations ahead of the server rows, stores the result in
 * GameData.sGameData.bookmarkList and opens the All tab. Each tab handler rebuilds the scroll grid
 * from that shared list, so switching tabs needs no network call. A counter label shows the server
 * bookmark count against the allowed maximum.
 */
using Boomlagoon.JSON;
using UnityEngine;
using System;
using KingOfSea;

public class UIMgrFavorite : UIMgrRoot
{
	/// <summary>
	/// Set to the most recently woken instance.
	/// </summary>
	public static UIMgrFavorite sInstance;

	public GameObject scrList;

	public UIButton btnAll;
	public UIButton btnFavorite;
	public UIButton btnTarget;
	public UIButton btnAll_off;
	public UIButton btnFavorite_off;
	public UIButton btnTarget_off;

	public UILabel label_top;	

	void Awake()
	{		
		sInstance = this;
		// The list is requested as soon as the object wakes.
		Refresh (true);
	}


	void OnEnable()
	{
		// Each time the panel is enabled, the shared top bar title switches to this screen's key.
		UILocalize labelTitle = Common.FindChildObject (Common.FindChildObject (UIMgrMenu.Instance.panelTopBar, "labelTitle"), "Label").GetComponent<UILocalize>();
		labelTitle.SetKey ("574");
	}

	public void Refresh(bool bActive = true)
	{
		JSONObject json = new JSONObject();
		// The request carries an empty object, and this object is passed only when bActive is
		// true.
		Network.sNetwork.Send( "getBookmarkList", json, this.CallbackGetBookmarkList, (bActive) ? this.gameObject : null, true, true, false);	
	}


	public void CallbackGetBookmarkList(JSONArray json)
	{
		Debug.Log (json);

		// Element 0 is the result code; only 0 rebuilds the list and the tabs.
		int result = (int)json [0].Number;

		if (result == 0) {
			JSONArray bookmarks = new JSONArray ();
			JSONArray myTileRow = new JSONArray ();

			Debug.Log (GameData.sGameData.myFieldTile);
			// Built-in rows share one seven-element layout: myFieldTile element 7, two numbers
			// (myFieldTile 1 and 2 here, fixed pairs in the next rows), the localized name twice,
			// 0 so they pass the Favorite filter, and 1.
			myTileRow.Add (GameData.sGameData.myFieldTile [7].Int);
			myTileRow.Add (GameData.sGameData.myFieldTile [1].Int);
			myTileRow.Add (GameData.sGameData.myFieldTile [2].Int);
			myTileRow.Add (Localization.Get("1815"));
			myTileRow.Add (Localization.Get("1815"));
			myTileRow.Add (0);
			myTileRow.Add (1);

			bookmarks.Add (myTileRow);

			JSONArray fixedRow1 = new JSONArray ();
			fixedRow1.Add (GameData.sGameData.myFieldTile [7].Int);
			fixedRow1.Add (200);
			fixedRow1.Add (400);
			fixedRow1.Add (Localization.Get("1904"));
			fixedRow1.Add (Localization.Get("1904"));
			fixedRow1.Add (0);
			fixedRow1.Add (1);

			bookmarks.Add (fixedRow1);

			JSONArray fixedRow2 = new JSONArray ();
			fixedRow2.Add (GameData.sGameData.myFieldTile [7].Int);
			fixedRow2.Add (400);
			fixedRow2.Add (200);
			fixedRow2.Add (Localization.Get("1905"));
			fixedRow2.Add (Localization.Get("1905"));
			fixedRow2.Add (0);
			fixedRow2.Add (1);

			bookmarks.Add (fixedRow2);

			JSONArray fixedRow3 = new JSONArray ();
			fixedRow3.Add (GameData.sGameData.myFieldTile [7].Int);
			fixedRow3.Add (400);
			fixedRow3.Add (600);
			fixedRow3.Add (Localization.Get("1906"));
			fixedRow3.Add (Localization.Get("1906"));
			fixedRow3.Add (0);
			fixedRow3.Add (1);

			bookmarks.Add (fixedRow3);

			// Each server row gets a 0 appended before it is added, while the built-in rows end in
			// 1; the 0 goes into json's own row, since favorite is that same array.
			for (int i = 0; i < json[1].Array.Length; i++) {	
				JSONArray favorite = json [1].Array [i].Array;
				favorite.Add (0);	
				bookmarks.Add (json [1].Array [i].Array);
			}

			// The whole list is replaced, not merged, on every successful refresh.
			GameData.sGameData.bookmarkList = bookmarks;
			OnClickAll ();
		}
		// Runs whatever the result code and counts only server rows, not the four built-in ones;
		// with 3 server bookmarks and a booster of 2 it reads 3/7.
		label_top.text = Localization.Get("4011")+":  " + json [1].Array.Length.ToString () + "/" + (5 + GameData.sGameData.GetBooster (Common.ABILITY_CODE.NUM_BOOKMARK)).ToString ();
	}
		
	/// <summary>
	/// Tab buttons come in on/off pairs; each handler shows the on button of its own tab and the
	/// off buttons of the other two.
	/// </summary>
	public void OnClickAll()
	{
		btnAll.gameObject.SetActive(true);
		btnAll_off.gameObject.SetActive(false);
		btnFavorite.gameObject.SetActive(false);
		btnFavorite_off.gameObject.SetActive(true);
		btnTarget.gameObject.SetActive(false);
		btnTarget_off.gameObject.SetActive(true);

		UIGrid grid = scrList.GetComponent<UIGrid> ();
		// Old items are cleared before the list is rebuilt from bookmarkList.
		NGUITools.DestroyChildren (scrList.transform);

		for (int i = 0; i < GameData.sGameData.bookmarkList.Length; i++) 
		{
			JSONArray all = GameData.sGameData.bookmarkList [i].Array;
			GameObject goPrefab = UnityEngine.Object.Instantiate (KOSResources.sKOSResources.gameObjects [(int)Common.GAME_OBJECT.PANEL_FAVORITE_ITEM]);			
			PanelFavoriteItem favoriteItem = goPrefab.GetComponent<PanelFavoriteItem> ();
			favoriteItem.SetFavorite (all);
			goPrefab.transform.SetParent (grid.transform, false);
			// Zero offsets on both anchors stretch each item to this panel's width.
			goPrefab.GetComponent<UIWidget> ().leftAnchor.target = this.transform;
			goPrefab.GetComponent<UIWidget> ().rightAnchor.target = this.transform;
			goPrefab.GetComponent<UIWidget> ().leftAnchor.absolute = 0;
			goPrefab.GetComponent<UIWidget> ().rightAnchor.absolute = 0;
		}

		// Once the items are added, the grid is laid out again and the scroll view goes back to
		// its start.
		if (grid) {
			grid.Reposition ();
		}

		UIScrollView scr = scrList.GetComponentInParent<UIScrollView> ();

		if (scr) {
			scr.ResetPosition ();
		}
	}

	public void OnClickFavorite()
	{
		btnAll.gameObject.SetActive(false);
		btnAll_off.gameObject.SetActive(true);
		btnFavorite.gameObject.SetActive(true);
		btnFavorite_off.gameObject.SetActive(false);
		btnTarget.gameObject.SetActive(false);
		btnTarget_off.gameObject.SetActive(true);

		NGUITools.DestroyChildren (scrList.transform);
		UIGrid grid = scrList.GetComponent<UIGrid> ();


		for (int i = 0; i < GameData.sGameData.bookmarkList.Length; i++) 
		{
			JSONArray favorite = GameData.sGameData.bookmarkList [i].Array;
			// Rows with element 5 equal to 0 are shown, and all four built-in rows pass.
			if (favorite [5].Int == 0) 
			{
				GameObject goPrefab = UnityEngine.Object.Instantiate (KOSResources.sKOSResources.gameObjects [(int)Common.GAME_OBJECT.PANEL_FAVORITE_ITEM]);				
				PanelFavoriteItem favoriteItem = goPrefab.GetComponent<PanelFavoriteItem> ();
				favoriteItem.SetFavorite (favorite);
				goPrefab.transform.SetParent (grid.transform, false);
				goPrefab.GetComponent<UIWidget> ().leftAnchor.target = this.transform;
				goPrefab.GetComponent<UIWidget> ().rightAnchor.target = this.transform;
				goPrefab.GetComponent<UIWidget> ().leftAnchor.absolute = 0;
				goPrefab.GetComponent<UIWidget> ().rightAnchor.absolute = 0;
			}
		}

		if (grid) {
			grid.Reposition ();
		}

		UIScrollView scr = scrList.GetComponentInParent<UIScrollView> ();

		if (scr) {
			scr.ResetPosition ();
		}
	}

	public void OnClickTarget()
	{
		btnAll.gameObject.SetActive(false);
		btnAll_off.gameObject.SetActive(true);
		btnFavorite.gameObject.SetActive(false);
		btnFavorite_off.gameObject.SetActive(true);
		btnTarget.gameObject.SetActive(true);
		btnTarget_off.gameObject.SetActive(false);

		NGUITools.DestroyChildren (scrList.transform);
		UIGrid grid = scrList.GetComponent<UIGrid> ();

		for (int i = 0; i < GameData.sGameData.bookmarkList.Length; i++) 
		{
			JSONArray target = GameData.sGameData.bookmarkList [i].Array;
			// Only rows with element 5 equal to 1 appear, so no built-in row does.
			if (target [5].Int == 1) 
			{
				GameObject goPrefab = UnityEngine.Object.Instantiate (KOSResources.sKOSResources.gameObjects [(int)Common.GAME_OBJECT.PANEL_FAVORITE_ITEM]);				
				PanelFavoriteItem targetItem = goPrefab.GetComponent<PanelFavoriteItem> ();
				targetItem.SetFavorite (target);
				goPrefab.transform.SetParent (grid.transform, false);
				goPrefab.GetComponent<UIWidget> ().leftAnchor.target = this.transform;
				goPrefab.GetComponent<UIWidget> ().rightAnchor.target = this.transform;
				goPrefab.GetComponent<UIWidget> ().leftAnchor.absolute = 0;
				goPrefab.GetComponent<UIWidget> ().rightAnchor.absolute = 0;
			}
		}

		if (grid) {
			grid.Reposition ();
		}

		UIScrollView scr = scrList.GetComponentInParent<UIScrollView> ();

		if (scr) {
			scr.ResetPosition ();
		}
	}
}
