/*
 * Shows a list of rewards the player can claim. Start requests the list of type 2. The callback
 * rebuilds the grid with one prefab instance per entry, and shows either the empty-list label or
 * an enabled Claim All button. Claiming everything sends a request; on success it shows a message
 * and requests the list again.
 */
using UnityEngine;
using Boomlagoon.JSON;

public class UIPopUpRewardList : UIPopUpRoot 
{
    public static UIPopUpRewardList sInstance;
    public GameObject goRewardItem;

	// Use this for initialization
	void Start () 
	{
        sInstance = this;

        RequestList();
	}

	// Update is called once per frame
	void Update () 
	{
		
	}

    public void RequestList()
    {
        JSONObject json = new JSONObject();
        json.Add("type", 2);
        Network.sNetwork.Send("getRewardList", json, CallbackGetRewardList, this.gameObject);
    }

    public void CallbackGetRewardList(JSONArray json)
    {
        int result = json[0].Int;

        if (result == 0)
        {
            GameObject goNoReward = Common.FindChildObject(this.gameObject, "lblNoReward");
            GameObject goGrid = Common.FindChildObject(this.gameObject, "sprFrame", "Scroll View", "Grid");

            UIButton btnClaimAll = Common.FindChildObject(this.gameObject, "sprFrame", "btnOK").GetComponent<UIButton>();

            // Removes the previous rows first, so a refresh after claiming does not duplicate
            // entries.
            NGUITools.DestroyChildren(goGrid.transform);

            JSONArray rewardList = json[1].Array;

            if (rewardList.Length == 0)
            {
                goNoReward.SetActive(true);
                btnClaimAll.isEnabled = false;
            }
            else
            {
                goNoReward.SetActive(false);
                btnClaimAll.isEnabled = true;
            }

            for (int i = 0; i < rewardList.Length; i++)
            {
                // Each entry is an array passed as-is to ControlItemReward, which fills in that
                // row.
                JSONArray item = rewardList[i].Array;
                GameObject goItem = Instantiate(goRewardItem);
                ControlItemReward itemReward = goItem.GetComponent<ControlItemReward>();
                itemReward.SetData(item);

                // Passing false keeps the prefab's local position and scale under the grid.
                goItem.transform.SetParent(goGrid.transform, false);
            }

            goGrid.GetComponent<UIGrid>().enabled = true;
        }
    }

    public void OnClickClaimAll()
    {
        JSONObject json = new JSONObject();
        json.Add("type", 2);
        Network.sNetwork.Send("claimAllReward", json, CallbackClaimAllReward);
    }

    public void CallbackClaimAllReward(JSONArray json)
    {
        // A nonzero result is ignored, so the list stays as it was.
        int result = json[0].Int;

        if (result == 0)
        {
            UIMgrMenu.Instance.AddInfoPopUp(Localization.Get("2095"), string.Empty, null);
            RequestList();
        }
    }
}
