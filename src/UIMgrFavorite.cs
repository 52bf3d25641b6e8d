using Boomlagoon.JSON;
using UnityEngine;
using System;
using KingOfSea;

/// <summary>
/// Bookmark list with three tabs: All, Favorite (element 5 equal to 0) and Target (element 5 equal
/// to 1).
/// </summary>
public class UIMgrFavorite : UIMgrRoot
{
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
		Refresh (true);
	}


	void OnEnable()
	{
		UILocalize labelTitle = Common.FindChildObject (Common.FindChildObject (UIMgrMenu.Instance.panelTopBar, "labelTitle"), "Label").GetComponent<UILocalize>();
		labelTitle.SetKey ("574");
	}

	public void Refresh(bool bActive = true)
	{
		JSONObject json = new JSONObject();
		// This gameObject is passed to Send only when bActive is true, and null otherwise.
		Network.sNetwork.Send( "getBookmarkList", json, this.CallbackGetBookmarkList, (bActive) ? this.gameObject : null, true, true, false);	
	}


	public void CallbackGetBookmarkList(JSONArray json)
	{
		Debug.Log (json);

		// The stored bookmarkList is rebuilt only when json[0] is 0. Otherwise only the count
		// label changes.
		int starNum = (int)json [0].Number;

		if (starNum == 0) {
			// The rebuilt list starts with four fixed rows. The first is built from myFieldTile
			// indices 7, 1 and 2, and the others are (200,400), (400,200) and (400,600) on
			// myFieldTile[7]. All four have element 5 equal to 0, so they show under Favorite.
			JSONArray none1 = new JSONArray ();
			JSONArray none2 = new JSONArray ();

			Debug.Log (GameData.sGameData.myFieldTile);
			none2.Add (GameData.sGameData.myFieldTile [7].Int);
			none2.Add (GameData.sGameData.myFieldTile [1].Int);
			none2.Add (GameData.sGameData.myFieldTile [2].Int);
			none2.Add (Localization.Get("1815"));
			none2.Add (Localization.Get("1815"));
			none2.Add (0);
			none2.Add (1);

			none1.Add (none2);

			JSONArray none3 = new JSONArray ();
			none3.Add (GameData.sGameData.myFieldTile [7].Int);
			none3.Add (200);
			none3.Add (400);
			none3.Add (Localization.Get("1904"));
			none3.Add (Localization.Get("1904"));
			none3.Add (0);
			none3.Add (1);

			none1.Add (none3);

			JSONArray none4 = new JSONArray ();
			none4.Add (GameData.sGameData.myFieldTile [7].Int);
			none4.Add (400);
			none4.Add (200);
			none4.Add (Localization.Get("1905"));
			none4.Add (Localization.Get("1905"));
			none4.Add (0);
			none4.Add (1);

			none1.Add (none4);

			JSONArray none6 = new JSONArray ();
			none6.Add (GameData.sGameData.myFieldTile [7].Int);
			none6.Add (400);
			none6.Add (600);
			none6.Add (Localization.Get("1906"));
			none6.Add (Localization.Get("1906"));
			none6.Add (0);
			none6.Add (1);

			none1.Add (none6);

			for (int i = 0; i < json[1].Array.Length; i++) {	
				JSONArray favorite = json [1].Array [i].Array;
				// Appends 0 to each server row in place, so server rows are one element longer
				// than the fixed rows.
				favorite.Add (0);	
				none1.Add (json [1].Array [i].Array);
			}

			GameData.sGameData.bookmarkList = none1;
			// Redraws the All tab from the newly stored list.
			OnClickAll ();
		}
		// The count covers only server bookmarks, not the fixed rows. The cap is 5 plus the
		// NUM_BOOKMARK booster, so 3 bookmarks with a booster of 2 show "3/7".
		label_top.text = Localization.Get("4011")+":  " + json [1].Array.Length.ToString () + "/" + (5 + GameData.sGameData.GetBooster (Common.ABILITY_CODE.NUM_BOOKMARK)).ToString ();
	}
		
	public void OnClickAll()
	{
		btnAll.gameObject.SetActive(true);
		btnAll_off.gameObject.SetActive(false);
		btnFavorite.gameObject.SetActive(false);
		btnFavorite_off.gameObject.SetActive(true);
		btnTarget.gameObject.SetActive(false);
		btnTarget_off.gameObject.SetActive(true);

		UIGrid grid = scrList.GetComponent<UIGrid> ();
		NGUITools.DestroyChildren (scrList.transform);

		for (int i = 0; i < GameData.sGameData.bookmarkList.Length; i++) 
		{
			JSONArray all = GameData.sGameData.bookmarkList [i].Array;
			GameObject goPrefab = (GameObject)UnityEngine.Object.Instantiate (KOSResources.sKOSResources.gameObjects [19]);			
			PanelFavoriteItem favoriteItemList = goPrefab.GetComponent<PanelFavoriteItem> ();
			favoriteItemList.SetFavorite (all);
			goPrefab.transform.SetParent (grid.transform, false);
			goPrefab.GetComponent<UIWidget> ().leftAnchor.target = this.transform;
			goPrefab.GetComponent<UIWidget> ().rightAnchor.target = this.transform;
			goPrefab.GetComponent<UIWidget> ().leftAnchor.absolute = 0;
			goPrefab.GetComponent<UIWidget> ().rightAnchor.absolute = 0;
		}

		if (grid) {
			// Repositions only after every row is added, then scrolls the list back to its start.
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
			// Rows whose element 5 is neither 0 nor 1 appear only under All.
			if (favorite [5].Int == 0) 
			{
				GameObject goPrefab = (GameObject)UnityEngine.Object.Instantiate (KOSResources.sKOSResources.gameObjects [19]);				
				PanelFavoriteItem favoriteItemList = goPrefab.GetComponent<PanelFavoriteItem> ();
				favoriteItemList.SetFavorite (favorite);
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
			if (target [5].Int == 1) 
			{
				GameObject goPrefab = (GameObject)UnityEngine.Object.Instantiate (KOSResources.sKOSResources.gameObjects [19]);				
				PanelFavoriteItem targetItemList = goPrefab.GetComponent<PanelFavoriteItem> ();
				targetItemList.SetFavorite (target);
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
