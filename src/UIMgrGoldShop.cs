/*
 * Builds and runs the gold shop popup. On Start it sorts the server's gold packages by their
 * "Order" field. It then creates one list item for each pack on sale and one banner for each
 * recommended pack, and asks for the monthly paid status with checkMonthlyPaid. That reply decides
 * whether the age setting panel or the spending confirmation appears. Choosing an age sends
 * checkIsAdult, and its reply asks for the paid status again, which is handled by
 * CallBackCheckPaid. Each frame, Update compares every pack's IsSales with the value it saw last
 * and rebuilds the whole UI on the first change; on low-memory devices the empire map is cleared
 * while the shop is open and rebuilt in OnClose.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Boomlagoon.JSON;

/// <summary>
/// Shop popup for gold packs. It rebuilds the pack list and the recommended banners whenever any
/// pack's IsSales changes, and asks for the age band when the server asks or when "ResetAgeF" is
/// set. Server command: chargeGold {productId, receipt} (a paid store purchase; the reply goes to
/// CallbackChargeGold).
/// </summary>
public class UIMgrGoldShop : UIPopUpRoot
{
    /// <summary>
    /// Assigned by the first instance whose Start runs while it is still null; later instances
    /// leave it unchanged.
    /// </summary>
    public static UIMgrGoldShop sInstance;
    public UIScrollView bannerScrollView;       // バナースクロールビュー
    public UIGrid bannerGrid;
    public UIScrollView scrollView;             // スクロールビュー
    public UIGrid grid;                         // グリッド

    public GameObject goItemPackBanner;     // バナー
    public GameObject goItemGoldPackage;    // アイテム
    public GameObject goBannerScrollView;       // バナースクロールビュー
    public GameObject goPanelGoldShopDetail;    // 詳細画面
    public GameObject goItemGoldShopDetail;     // 詳細画面
    public GameObject goItemGoldShopItem;
    public GameObject goItemWidgetGold;         // 所持ロビータゴールドウィジェット
    public GameObject goItemWidgetGoldNoBonus;  // 所持ロビータゴールドウィジェット（ボーナス配布）
    public GameObject goGoldBonus;              // ゴールド配布イベントパネル

    public GameObject panelCheckAge;            // 年齢確認画面
    public GameObject frameCheckAge;

    public GameObject panelNotCanPaid;          // 課金できない画面

    public GameObject widgetBanner;
    public UILabel agePanelDesc;            // 年齢設定Panel説明欄
    public UILabel[] agePattern;            // 年齢設定Panel各項目欄(チェックするので0番目から)
    public UILabel ageBanner;               // 年齢設定Panelバナー設置欄

    [SerializeField]
    GameObject widgetTapJoyButton;          //TapJoy起動用ボタン

    [SerializeField]
    UILabel[] juniorValue;
    [SerializeField]
    UILabel[] middleValue;
    [SerializeField]
    UILabel[] seniorValue;

    [SerializeField]
    UILabel[] juniorPaidValue;
    [SerializeField]
    UILabel[] middlePaidValue;
    
    public UILabel[] goldPanelDesc;         // 確認画面説明欄
    public UILabel goldBanner;              // 確認画面バナー設置欄
    public UILabel goldPrice;               // 確認画面課金額提示欄

    public GameObject goldBuyConfirm;       // 課金確認画面

    /// <summary>
    /// Exposes the list of created pack items; an item's position here is the index it was given
    /// through SetData, which OnClickBuy uses to find its pack.
    /// </summary>
    public List<GameObject> PackageObjList 
    { 
        get
        {
            return packageObjList;
        }
    }

    public GameObject itemObject;

    [HideInInspector] private bool isBackGround = false;
    /// <summary>
    /// Setting true stops the banner timer, and Update skips its IsSales polling while true;
    /// setting false restarts the timer, so the next slide comes five seconds later.
    /// </summary>
    public bool IsBackGround
    {
        get
        {
            return isBackGround;
        }
        set
        {
            isBackGround = value;
            if(value)
            {
                StopBannerSlideShow();
            }
            else
            {
                StartBannerSlideShow();
            }
        }
    }

    /// <summary>
    /// Pairs a pack with its sale state; befEnabled holds the IsSales value Update saw last, so a
    /// change between frames can be detected.
    /// </summary>
    public class PackageData
    {
        public GoldPackageData data;
        public bool enabled;
        public bool befEnabled;

        public PackageData(GoldPackageData data)
        {
            this.data = data;
            enabled = false;
            befEnabled = false;
        }
    }

    /// <summary>
    /// Has an entry for every sorted pack, including packs not on sale, while packageObjList only
    /// holds items created for packs on sale, so the two lists' indices do not line up.
    /// </summary>
    List<PackageData> packageDataList = new List<PackageData>();
    List<GameObject> packageObjList = new List<GameObject>();

    List<GameObject> bannerObjList = new List<GameObject>();

    void OnDestroy()
    {
        // パックデータ情報削除
        foreach (var package in packageDataList)
        {
            // Drops the cached sprites of every pack's list asset and recommend asset before
            // asking Unity to unload assets that are no longer referenced.
            ResourceCache.RemoveSprite(package.data.Asset);
            ResourceCache.RemoveSprite(package.data.Recommend_Asset);
        }
        Resources.UnloadUnusedAssets();
        Debug.Log("cache num = " + ResourceCache.SpriteCache.Count);
    }

    [SerializeField]
    GameObject checkAgeEn;              // 年齢確認画面（英語）

    [SerializeField]
    GameObject[] agePatternEn;          // 年齢確認画面（英語/各アイテム）

    void Start()
    {
        // When isCBT is true, the method returns before doing anything else, so sInstance stays
        // unset, no list is built and no request is sent.
        if (Common.isCBT())
        {
            return;
        }
        if (sInstance == null)
        {
            sInstance = this;
        }
        // パックリストをSort
        var data = ScriptManager.sInstance.GetGoldPackages();
        // Sorts ascending by the integer "Order" field; OrderBy is stable, so packs with equal
        // Order keep the order GetGoldPackages returned.
        packList = data.OrderBy(pack => pack.Value.Obj["Order"].Int).ToList();

        // 低メモリデバイスの場合は、UIを更新して画像をロードしなおす時にSpriteを食うためマップ情報を削除する
        if (Common.isLowMemoryDevice())
        {
            // The map is cleared only if one was created, and _isClearedMap records this so that
            // OnClose rebuilds only what was removed here.
            if (UIMgrEmpire.Instance != null && UIMgrEmpire.Instance.IsCreatedMap)
            {
                UIMgrEmpire.Instance.clearMap(true);
                _isClearedMap = true;
            }
        }

        UpdateUI();

        // 課金残量取得
        JSONObject sendData = new JSONObject();
        // The reply goes to CallBackInitCheckPaid, which stores it and chooses between the age
        // panel and the confirmation.
        Network.sNetwork.Send("checkMonthlyPaid", sendData, CallBackInitCheckPaid, null, true, true, false);
    }

    bool _isClearedMap = false;

    List<KeyValuePair<string, JSONValue>> packList;

    public void PackDisable()
    {
    }

    /// <summary>
    /// The first bannerSlide call fires five seconds after this, then again every five seconds.
    /// </summary>
    public void StartBannerSlideShow()
    {
        InvokeRepeating("bannerSlide", 5, 5f);
    }

    public void StopBannerSlideShow()
    {
        // CancelInvoke with no arguments cancels every pending Invoke on this component, not only
        // bannerSlide.
        CancelInvoke();
    }

    // バナースクロールビュー作成
    private void CreateBannerScrollView()
    {
        // 現存のバナースクロールビュー削除
        foreach (var banner in bannerObjList)
        {
            DestroyImmediate(banner);
        }
        bannerObjList.Clear();

        // The whole banner scroll view is destroyed and re-created from the prefab.
        // DestroyImmediate removes the old objects at once, so they are not still present next to
        // the new copy for the rest of the frame.
        if (bannerScrollView)
        {
            DestroyImmediate(bannerScrollView.gameObject);
        }

        // 新規にバナー作成
        GameObject obj = Instantiate(goBannerScrollView);
        obj.transform.SetParent(widgetBanner.transform, false);
        bannerScrollView = obj.GetComponent<UIScrollView>();
        // The prefab must have a child named "Grid" with a UIGrid, because banners are parented to
        // it.
        bannerGrid = Common.FindChildObject(obj, "Grid").GetComponent<UIGrid>();
    }

    private void UpdateUI()
    {
        // Rebuilds everything from packList. Old items are destroyed, a fresh GoldPackageData is
        // made for every pack key, and only packs whose IsSales is true get a list item.
        foreach (var packageObj in packageObjList)
        {
            DestroyObject(packageObj);
        }
        packageObjList.Clear();
        // Both lists restart empty, so an item's index equals packageObjList.Count when it is
        // created. For example, the third pack on sale gets index 2 even if packs before it were
        // skipped.
        packageDataList.Clear();

        // おすすめアイテムリスト作成
        var recommendItems = new List<ControlItemGoldPackage>();
        foreach (var itPack in packList)
        {
            var key = itPack.Key;
            var pack = itPack.Value.Obj;

            var packData = new GoldPackageData(key);
            var packCont = new PackageData(packData);
            packageDataList.Add(packCont);
            packCont.enabled = packCont.data.IsSales;
            // Starting befEnabled equal to the current IsSales keeps Update from triggering
            // another rebuild straight away.
            packCont.befEnabled = packCont.enabled;
            if (!packCont.enabled) continue;

            var obj = Instantiate(goItemGoldPackage);
            obj.transform.SetParent(grid.gameObject.transform, false);

            var control = obj.GetComponent<ControlItemGoldPackage>();
            control.SetData(packCont.data, packageObjList.Count);

            packageObjList.Add(obj);
            

            if (packCont.data.IsRecommend)
            {
                recommendItems.Add(control);
            }
        }

        // tapjoyのボタンを最後尾にもっていく
        widgetTapJoyButton.transform.SetSiblingIndex(grid.gameObject.transform.childCount);

        // スクロールビュー更新
        scrollView.ResetPosition();
        // Re-enabling the UIGrid makes it reposition its children, with the TapJoy button now
        // placed after all pack items.
        grid.enabled = true;


        // バナースクロールビュー作成
        CreateBannerScrollView();

        // おすすめリストをSortした上でバナー作成
        var recommendItemSorted = recommendItems.OrderBy(item => item.mData.Recommend_Order).ToList();
        // Banners follow Recommend_Order ascending, which is separate from the Order sort used for
        // the list.
        foreach (var item in recommendItemSorted)
        {
            var obj = Instantiate(goItemPackBanner);
            obj.transform.SetParent(bannerGrid.transform, false);
            obj.GetComponent<itemPackBanner>().Init(item);
            bannerObjList.Add(obj);
        }
        bannerGrid.repositionNow = true;
        bannerGrid.enabled = true;
        // Stopping first leaves a single repeating timer after repeated rebuilds, since each
        // InvokeRepeating call adds another timer.
        StopBannerSlideShow();
        StartBannerSlideShow();
    }

    private void bannerSlide()
    {
        // Each timer tick calls Arrow(1) on the banner grid's UICenterOnChild, so the prefab's
        // grid must carry that component.
        UICenterOnChild centerOnChild = bannerGrid.gameObject.GetComponent<UICenterOnChild>();
        centerOnChild.Arrow(1);
    }

    void Update()
    {
        if (IsBackGround)
        {
            return;
        }
        // Only the first pack whose IsSales differs from befEnabled triggers a rebuild. The loop
        // then stops, because UpdateUI has replaced packageDataList; otherwise the value seen is
        // kept for the next frame.
        for (int i = 0; i < packageDataList.Count; i++)
        {
            var temp = packageDataList[i];
            var data = temp.data;
            var enabled = data.IsSales;
            if (enabled != temp.befEnabled)
            {
                UpdateUI();
                break;
            }
            temp.befEnabled = enabled;
        }
    }
    
    /// <summary>
    /// json[0] is the result code and json[1] the paid type. Result 1, or a non-zero ResetAgeF
    /// preference, opens the age panel. Result 0 with type UNDER_15 or UNDER_20 asks for the status
    /// again through OpenGoldConfirmDialog, and any other case changes nothing.
    /// </summary>
    public void CallBackInitCheckPaid(JSONArray json)
    {
        GameData.sGameData.MonthlyPaidData = json;

        int result = json[0].Int;
        if (result == 1 || PlayerPrefs.GetInt("ResetAgeF") != 0)
        {
            OnClickAgeSettingOpen();
        }
        else if (result == 0)
        {
            switch ((Common.PAID_TYPE)json[1].Int)
            {
                case Common.PAID_TYPE.UNDER_15:
                case Common.PAID_TYPE.UNDER_20:
                    OpenGoldConfirmDialog();
                    break;
            }
        }
    }

    //---------------------UI要素に貼り付ける処理---------------------- 

    public void OnClickBuy(int idxGold)
    {
        // idxGold is the index the item received from SetData, so it refers to the list as built
        // by the latest UpdateUI.
        GoldPackageData data = packageObjList[idxGold].GetComponent<ControlItemGoldPackage>().mData;
        // A paid purchase is charged with the server; a refused one shows the cannot-pay panel.
        Purchaser.Instance.BuyProductID(data.ProductId, (paid, receipt) =>
        {
            if (!paid)
            {
                panelNotCanPaid.SetActive(true);
                return;
            }
            JSONObject sendData = new JSONObject();
            sendData.Add("productId", data.ProductId);
            sendData.Add("receipt", receipt);
            Network.sNetwork.Send("chargeGold", sendData, CallbackChargeGold);
        });
    }

    //年齢確認画面「（世界共通）年齢はこちらから設定ください/みんなにあなたの年齢が公開されることはありません」押下後の処理
    public void OnClickAgeSetting(GameObject go)
    {
        var name = go.name;
        Debug.Log(go.name);

        // Buttons are matched by GameObject name: agePatternA, B and C send isAdult values 1, 2
        // and 3, and any other name sends 0.
        int type = 0;
        switch (name)
        {
            case "agePatternA": type = 1; break;
            case "agePatternB": type = 2; break;
            case "agePatternC": type = 3; break;
        }
        JSONObject sendData = new JSONObject();
        sendData.Add("isAdult", (double)type);
        Network.sNetwork.Send("checkIsAdult", sendData, CallBackPopUpConfirm, null, true, true, false);
    }

    //TapJoyボタン押す
    public void OnClickTapJoyButton()
    {
        MonoSingleton<TapJoyManager>.Instance.showOfferwall();
    }

    public void CallBackPopUpConfirm(JSONArray data)
    {
        // The content of the checkIsAdult reply is not read; the reply only starts a fresh
        // checkMonthlyPaid request.
        OpenGoldConfirmDialog();
    }

    //課金画面で購入ボタンを押した時の処理
    public void CallBackCheckPaid(JSONArray json)
    {
        {
            // With ResetAgeF set, the shop closes and the flag is deleted, so the next opening no
            // longer forces the age panel. An adult paid type only hides the age panels, and any
            // other type shows the spending confirmation before hiding them.
            GameData.sGameData.MonthlyPaidData = json;
            if (PlayerPrefs.GetInt("ResetAgeF") != 0)
            {
                OnClose();
                PlayerPrefs.DeleteKey("ResetAgeF");
            }
            else if (GameData.sGameData.IsPaidTypeAdult)
            {
                panelCheckAge.SetActive(false);
                checkAgeEn.SetActive(false);
            }
            else
            {
                OnClickGoldConfirmOpen();
                panelCheckAge.SetActive(false);
                checkAgeEn.SetActive(false);
            }
        }
    }

    public void OpenGoldConfirmDialog()
    {
        // Opens nothing by itself: it asks for the paid status again and leaves the decision to
        // CallBackCheckPaid.
        JSONObject sendData = new JSONObject();
        Network.sNetwork.Send("checkMonthlyPaid", sendData, CallBackCheckPaid, null, true, true, false);
    }

    public void OnClikCloseGoldConfirmDialog()
    {
        goldBuyConfirm.SetActive(false);
    }

    //年齢設定画面「このポップアップを閉じて戻る」押下後の処理
    public void OnClickAgeSettingClose()
    {
        panelCheckAge.SetActive(false);
        checkAgeEn.SetActive(false);
    }

    //年齢設定画面「（15歳未満の方)」押下後の処理
    public void OnClickGoldConfirmOpen()
    {
        goldPanelDesc[0].text = Localization.Get("4172");
        goldPanelDesc[1].text = Localization.Get("4174");

        long limit = GameData.sGameData.PossibleChargeValue;
        // PossibleChargeValue from GameData is passed as the only argument of the price template.
        goldPrice.text = Common.ConvertLocal("4430", new string[1] { limit.ToString() });
        goldBanner.text = Localization.Get("2504");
        goldBuyConfirm.SetActive(true);
    }

    public void OnClickAgeSettingOpen()
    {
        string languageData = Localization.language;
        Debug.Log("languageData =" + languageData);

        // Every language code other than "ja" gets the English panel.
        if (languageData != "ja")
        {
            InitCheckAgeEn();
        }
        else if (languageData == "ja")
        {
            InitCheckAgeJp();
        }
    }

    void InitCheckAgeEn()
    {
        // Each entry of agePatternEn needs children named JuniorValue and PaidValue. Entries 0 and
        // 1 fill both labels, entry 2 fills only the junior label, and any further entries are
        // left unchanged.
        for (int i = 0; i < agePatternEn.Count(); i++)
        {
            UILabel juniorValue = Common.FindChildObject(agePatternEn[i], "JuniorValue").GetComponent<UILabel>();
            UILabel paidValue = Common.FindChildObject(agePatternEn[i], "PaidValue").GetComponent<UILabel>();
            switch (i)
            {
                case 0:
                    Debug.Log("hoge");
                    juniorValue.text = Common.ConvertLocal("4389", new string[1] { "15" });
                    paidValue.text = Common.ConvertLocal("4391", new string[1] { "5000" });
                    break;
                case 1:
                    Debug.Log("hoge");
                    juniorValue.text = Common.ConvertLocal("4395", new string[1] { "16" }) + " ~ " + Common.ConvertLocal("4395", new string[1] { "19" });
                    paidValue.text = Common.ConvertLocal("4391", new string[1] { "20000" });
                    break;
                case 2:
                    Debug.Log("hoge");
                    juniorValue.text = Common.ConvertLocal("4397", new string[1] { "20" });
                    break;
            }
        }
        checkAgeEn.SetActive(true);
    }

    void InitCheckAgeJp()
    {
        agePanelDesc.text = Localization.Get("4176");
        ageBanner.text = Localization.Get("4273");

        // Index 0 and index 1 of each label array use different template keys with the same
        // literal arguments, so every array needs at least two elements.
        juniorValue[0].text = Common.ConvertLocal("4389", new string[1] { "15" });
        juniorValue[1].text = Common.ConvertLocal("4392", new string[1] { "15" });
        juniorPaidValue[0].text = Common.ConvertLocal("4391", new string[1] { "5000" });
        juniorPaidValue[1].text = Common.ConvertLocal("4394", new string[1] { "5000" });

        middleValue[0].text = Common.ConvertLocal("4395", new string[1] { "16" }) + "〜" + Common.ConvertLocal("4395", new string[1] { "19" });
        middleValue[1].text = Common.ConvertLocal("4396", new string[1] { "16" }) + "〜" + Common.ConvertLocal("4396", new string[1] { "19" });
        middlePaidValue[0].text = Common.ConvertLocal("4391", new string[1] { "20000" });
        middlePaidValue[1].text = Common.ConvertLocal("4394", new string[1] { "20000" });

        seniorValue[0].text = Common.ConvertLocal("4397", new string[1] { "20" });
        seniorValue[1].text = Common.ConvertLocal("4399", new string[1] { "20" });

        panelCheckAge.SetActive(true);
    }

    //（キャンセル）ゴールド購入確認画面「キャンセル」押下後の処理
    public void OnClickCancel()
    {
        // Cancel closes the whole popup through OnClose, not just the confirmation panel.
        OnClose();
    }

    //年齢少ないで購入できない場合の「キャンセル」ボタン押下後の処理
    public void OnClickCancelNotCanPaid()
    {
        panelNotCanPaid.SetActive(false);
    }

    //---------------------webStoreで使用する処理---------------------- 

    public string GetConvertPriceText(GoldPackageData data)
    {
        return Purchaser.Instance.GetPrices(data.ProductId);
    }

    //ロビータゴールド購入画面を閉じる
    public override void OnClose()
    {
        // マップを削除していた場合は再度呼び出してマップを構築する
        if (Common.isLowMemoryDevice() && UIMgrEmpire.Instance != null && _isClearedMap)
        {
            // If the map was cleared in Start, base.OnClose and buildMap run inside the
            // resumeEmpireField callback, and the flag is reset there so the map is rebuilt only
            // once.
            UIMgrEmpire.Instance.resumeEmpireField(() =>
            {
                _isClearedMap = false;
                base.OnClose();
                UIMgrEmpire.Instance.buildMap();
            }, false);
        }
        else
        {
            base.OnClose();
        }
    }

    #region コールバック
    public void CallbackGoldList(JSONArray json) { }

    /// <summary>
    /// ゴールドチャージの際のCallback
    /// </summary>
    /// <param name="json">
    /// [Number]:Result:int
    /// </param>
    public void CallbackChargeGold(JSONArray json)
    {
        // Only result 0 is acted on, by showing the not-available panel; other results have no
        // effect here.
        int result = json[0].Int;
        if (result == 0)
        {
            //ショップリスト非表示
            UIMgrMenu.Instance.ShowPanelNotAvailable("1698");
        }
    }

    #endregion コールバック
}
