using Boomlagoon.JSON;
using System;
using UnityEngine;

/// <summary>
/// Popup listing booster items in two tabs; index 0 shows mAbilityList1, any other index
/// mAbilityList2.
/// </summary>
public class UIMgrBoosterList : UIPopUpRoot
{
    private GameObject grid;

    public int[] mAbilityList1;

    public int[] mAbilityList2;

    public GameObject tab1;

    public GameObject tab1_on;

    public GameObject tab2;

    public GameObject tab2_on;

    public GameObject btn2IconLock;

    private JSONArray mCastleData;

    [SerializeField]
    private GameObject goScrollView;

    public void SetCastleData(JSONArray data)
    {
        this.mCastleData = data;
    }

    private void Start()
    {
        this.grid = Common.FindChildObject(base.gameObject, new string[]
        {
            "sprFrame",
            "Scroll View",
            "Grid"
        });
        this.RefreshList(0);
        this.btn2IconLock.SetActive(true);
    }

    private void Update()
    {
    }

    private void RefreshList(int index)
    {
        int[] array;
        if (index == 0)
        {
            array = this.mAbilityList1;
        }
        else
        {
            array = this.mAbilityList2;
        }

        // Clearing old rows first keeps a tab switch from stacking both lists in the grid.
        NGUITools.DestroyChildren(grid.transform);
        for (int i = 0; i < array.Length; i++)
        {
            int num = array[i];
            // Code 419 never gets a row.
            if (num == 419)
            {
                continue;
            }

            GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(KOSResources.sKOSResources.gameObjects[102]);
            // Only the entry at array index 0 gets the tutorial hook; if that entry is skipped, no
            // row gets it.
            if (i == 0)
            {
                gameObject.AddComponent<UIMgrTutorialChange>();
            }

            this.AnchorSetting(gameObject, this.goScrollView, 20, -20);
            ControlItemBooster component = gameObject.GetComponent<ControlItemBooster>();
            component.SetData(num);
            EventDelegate eventDelegate = new EventDelegate();
            eventDelegate.SetEx(this, "OnClickBuff", gameObject);
            EventDelegate.Add(gameObject.GetComponent<UIButton>().onClick, eventDelegate);
            gameObject.transform.SetParent(this.grid.transform, false);
        }

        // Re-enabling the grid makes it lay out the rows added above.
        this.grid.GetComponent<UIGrid>().enabled = true;
    }

    private void OnClickBuff(GameObject go)
    {
        ControlItemBooster component = go.GetComponent<ControlItemBooster>();
        int num = component.mAbilityCode;
        UIMgrTutorial.sInstance.Check(base.gameObject.name, "onClickBuff");
        string key;
        if (this.canUseBoost((Common.ABILITY_CODE)num, out key))
        {
            UIMgrMenu.Instance.AddPopUp(Common.UI_ID.ITEM_FOR_USE, num.ToString(), "-1", null, new PopUpManager.Callback(this.CallbackConfirmBuyItem));
        }
        else
        {
            UIMgrMenu.Instance.AddInfoPopUp(Localization.Get(key), string.Empty, null);
        }
    }

    /// <summary>
    /// Only a kingdom shield can be refused. SetCastleData must have been called first, with entry
    /// 2 holding the castle tile coordinates at indices 2 and 3.
    /// </summary>
    private bool canUseBoost(Common.ABILITY_CODE code, out string key)
    {
        key = string.Empty;
        if (code == Common.ABILITY_CODE.KINGDOM_SHIELD)
        {
            Debug.Log("mCastleData = " + this.mCastleData);
            JSONArray array = this.mCastleData[2].Array;
            int @int = array[2].Int;
            int int2 = array[3].Int;
            int sourceLayerTileId = MonoSingleton<TiledManager>.Instance.getSourceLayerTileId(3, @int, int2);
            // Any nonzero tile on layer 3 at the castle blocks the shield; key names the refusal
            // message.
            if (sourceLayerTileId > 0)
            {
                key = "3879";
                return false;
            }
        }

        return true;
    }

    private void CallbackConfirmDuplicated(JSONArray data)
    {
        int @int = data[0].Int;
        UIMgrMenu.Instance.AddPopUp(Common.UI_ID.ITEM_FOR_USE, @int.ToString(), "-1", null, new PopUpManager.Callback(this.CallbackConfirmBuyItem));
    }

    private void CallbackConfirmBuyItem(JSONArray data)
    {
    }

    public void OnClickPrivateBoost()
    {
        this.tab1.SetActive(false);
        this.tab1_on.SetActive(true);
        this.tab2.SetActive(true);
        this.tab2_on.SetActive(false);
        this.RefreshList(0);
    }

    public void OnClickAllianceBoost()
    {
        this.tab1.SetActive(true);
        this.tab1_on.SetActive(false);
        this.tab2.SetActive(false);
        this.tab2_on.SetActive(true);
        this.RefreshList(1);
    }

    /// <summary>
    /// Stretches the widget across the anchor's width with pixel insets, e.g. a 600-wide scroll
    /// view with 20, -20 gives a 560-wide row.
    /// </summary>
    private void AnchorSetting(GameObject settingTarget, GameObject anchorTarget, int leftAbsolute = 0, int rightAbsolute = 0)
    {
        UIWidget component = settingTarget.GetComponent<UIWidget>();
        component.leftAnchor.target = anchorTarget.transform;
        component.leftAnchor.relative = 0f;
        component.leftAnchor.absolute = leftAbsolute;
        component.rightAnchor.target = anchorTarget.transform;
        component.rightAnchor.relative = 1f;
        component.rightAnchor.absolute = rightAbsolute;
    }
}
