using UnityEngine;
using Boomlagoon.JSON;

/// <summary>
/// The treasure house panel (UI_ID.TREASURE), a building panel of the kingdom. It lists the royal
/// books the player stole ("getStealRoyalBookList", reply [result, [row, ...]], rows as
/// ControlItemStealRoyalBook reads them).
/// </summary>
public class UIMgrTreasureHouse : UIMgrRoot
{
	public static UIMgrTreasureHouse Instance;

	public UIGrid gridBook;
	public GameObject goBookItem;		// a ControlItemStealRoyalBook row
	public GameObject goBurn;			// the burning flame, shown a moment

	void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// Asks for the list once, when the panel opens (not when the menu shows it again on closing).
	/// </summary>
	void Start()
	{
		RequestRoyalBookInfo(true);
	}

	/// <summary>
	/// Asks for the list again; without the indicator when isIndicator is false (a refresh after
	/// a release or a burn).
	/// </summary>
	public void RequestRoyalBookInfo(bool isIndicator)
	{
		if (isIndicator)
			Network.sNetwork.Send("getStealRoyalBookList", new JSONObject(), CallbackRoyalBookInfo);
		else
			Network.sNetwork.SendQuiet("getStealRoyalBookList", new JSONObject(), CallbackRoyalBookInfo);
	}

	void CallbackRoyalBookInfo(JSONArray json)
	{
		if (json[0].Int != 0)
			return;

		NGUITools.DestroyChildren(gridBook.transform);
		foreach (JSONValue row in json[1].Array)
		{
			GameObject item = Instantiate(goBookItem);
			item.transform.SetParent(gridBook.transform, false);
			item.GetComponent<ControlItemStealRoyalBook>().SetData(row.Array);
		}
		gridBook.enabled = true;
	}

	public void PlayBurnAnimation()
	{
		goBurn.SetActive(true);
		Invoke("StopBurnAnimation", 1.5f);
	}

	void StopBurnAnimation()
	{
		goBurn.SetActive(false);
	}
}
