/*
 * Lets the player assign troop shares to numbered march presets and save them to the server. Awake
 * requests the preset data, and CallbackGetPresetInfo stores it in mPresetInfo, refreshes every
 * preset row, and builds one slider row per owned troop entry with a positive count, highest tier
 * first. OnClickSetting loads the chosen preset into those sliders. Typed values reach the sliders
 * through OnChangeTroopsNum, and UpdateTroops trims a row when the combined share would exceed
 * 10000. OnClickOK sends the slider values, and CallbackSetPreset writes the returned presets back
 * and redraws both the list and the editor.
 */
#define ENABLE_LOG
using Boomlagoon.JSON;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps its live instance in sInstance. The slider arrays exist only after a successful
/// getPresetInfo response, so OnClickSetting, OnClickOK and the update helpers require that
/// callback to have run first.
/// </summary>
public class UIMgrPreset : UIMgrBuildingRoot
{
    /// <summary>
    /// Assigned in Awake; a later instance waking overwrites it.
    /// </summary>
    public static UIMgrPreset sInstance;
    #region 定義
    [SerializeField]
    private GameObject  panel1;
    [SerializeField]
    private GameObject  panel2;
    [SerializeField]
    private GameObject  itemPreset;
    [SerializeField]
    private UISprite    iconPreset;
    [SerializeField]
    private GameObject  troops;
    [SerializeField]
    private GameObject  btnOK;
    [SerializeField]
    private GameObject  imgOkGrayOut;
    [SerializeField]
    private GameObject  btnUpgrade;
    [SerializeField]
    private GameObject  imgUpgradeGrayOut;
    #endregion

    #region メンバー変数
    /// <summary>
    /// Preset being edited, parsed from the clicked button's name. IDs start at 1, matching presets
    /// index plus one.
    /// </summary>
    private int mCurrentPresetID;

    /// <summary>
    /// These four arrays are parallel, one slot per row. They are sized to the whole owned-troop
    /// list, but only shown rows are filled, so trailing slots stay null and every loop skips them.
    /// </summary>
    private UILabelSlider[]   mListLabelSliders;
    private UISlider[]        mListSliders;
    private UIInput[]         mInputNum;
    /// <summary>
    /// Saved share of each row for the edited preset, on the same scale as currentValue, where
    /// 10000 is the whole. isUpGradeEnabled compares the sliders against it.
    /// </summary>
    private int[]             mCurrentPresetValue;

    /// <summary>
    /// Full getPresetInfo response: [0] result code, [1] presets as [id, troop list serialized as a
    /// JSON string], [2] owned troops. Element [1] is replaced after each successful save.
    /// </summary>
    private JSONArray   mPresetInfo;
    /// <summary>
    /// While true, UpdateTroops returns true with outParam 0 and skips the total check.
    /// </summary>
    private bool        updateTroopsBlock = false;
    #endregion

    #region 定数
    /// <summary>
    /// Upper bound for a typed share, and divisor for the displayed total, e.g. a total of 2500
    /// becomes 25.
    /// </summary>
    private const float MAX_PERCENTAGE = 100f;
    #endregion

    #region インスペクタ上で設定する変数
    [SerializeField]
    private List<GameObject> presets = new List<GameObject>();
    #endregion

    #region 継承メソッド（MonoBehaviour）
    private void Awake()
    {
        InitRoot(false);
        sInstance = this;

        // Starts on the preset list; panel2 is the editor that OnClickSetting opens.
        ChangePanel(panel1, true);

        JSONObject jsonObj = new JSONObject();
        // Nothing is built until CallbackGetPresetInfo runs, so the slider arrays stay null until
        // the response arrives.
        Network.sNetwork.Send("getPresetInfo", jsonObj, CallbackGetPresetInfo, this.gameObject, true, true, false);
    }
    #endregion

    #region メソッド
    private void OnDestroy()
    {
        DestroyRoot();
    }

    public override void OnChangePanel()
    {
        base.OnChangePanel();
    }

    /// <summary>
    /// アカデミー画面を開く
    /// </summary>
    /// <param name="data"></param>
    public void CallbackConfirmSet(JSONArray data)
    {
        // アカデミーを開く
        UIMgrMenu.Instance.OpenPanel(Common.UI_ID.ACADEMY, 115, null, true);
    }
    #endregion

    // サーバーから受け取ったデータからプリセット番号の部隊情報を取り出す
    private JSONArray GetCurrentPresetInfo(int presetID)
    {
        // Linear search of mPresetInfo[1] for the entry whose first element equals presetID. It
        // returns null when that preset has never been saved, and callers treat null as an unsaved
        // preset.
        JSONArray presetInfoJson = null;

        JSONArray presetArray = mPresetInfo[1].Array;
        for (int i = 0; i < presetArray.Length; i++)
        {
            JSONArray preset = presetArray[i].Array;

            int id = preset[0].Int;
            if (id == presetID)
            {
                presetInfoJson = preset;
                break;
            }
        }

        return presetInfoJson;
    }

    // サーバーから受け取ったデータから部隊情報を取り出す
    private JSONArray GetTroopInfo(JSONArray presetInfo, int presetID)
    {
        // Same lookup as GetCurrentPresetInfo, but over the passed array, and it parses the
        // entry's string element into a troop list. It returns null when the ID is absent.
        JSONArray troopInfoJson = null;

        for (int i = 0; i < presetInfo.Length; i++)
        {
            JSONArray preset = presetInfo[i].Array;

            int id = preset[0].Int;
            if (id == presetID)
            {
                string troopInfoStr = preset[1].Str;
                troopInfoJson       = JSONArray.Parse(troopInfoStr);
                break;
            }
        }

        return troopInfoJson;
    }

    // 部隊の総数の集計
    private float GetNumTroops(JSONArray troopInfo)
    {
        // Adds up the second element of each troop entry, read as a string and passed through
        // Utility.ToRoundDown with 2. A null list gives 0, which UpdatePresetUI shows as the empty
        // state.
        float numTroop = 0f;
        if (troopInfo != null)
        {
            for (int i = 0; i < troopInfo.Length; i++)
            {
                JSONArray preset = troopInfo[i].Array;

                float    numTroops = float.Parse(preset[1].Str);
                numTroops = Utility.ToRoundDown(numTroops, 2);
                numTroop += numTroops;
            }
        }

        return numTroop;
    }

    // sliderの真の数値の総和
    private int GetSliderNumTroops()
    {
        // Total of currentValue over all non-null rows; a full preset totals 10000, the limit
        // UpdateTroops enforces.
        int numTroops = 0;

        for (int i = 0; i < mListLabelSliders.Length; i++)
        {
            UILabelSlider labelSlider = mListLabelSliders[i];
            if (labelSlider == null)
                continue;

            numTroops += labelSlider.currentValue;
        }
        return numTroops;
    }

    public void OnClickSetting(GameObject go)
    {
        // Set before the slider values below change, so UpdateTroops does not trim rows while they
        // are loaded one by one; cleared at the end.
        updateTroopsBlock = true;
        ChangePanel(panel2, true);

        // The clicked object's name must be an integer preset ID; int.Parse throws otherwise.
        mCurrentPresetID = int.Parse(go.name);
        Debug.Log("mCurrentPresetID = " + mCurrentPresetID);

        iconPreset.atlas        = KOSResources.sKOSResources.GetAtlas(KOSResources.UI_ATLAS.AT_COMPACT_UI);
        iconPreset.spriteName   = "icon_preset_" + mCurrentPresetID;

        JSONArray presetInfo = GetCurrentPresetInfo(mCurrentPresetID);

        Debug.Log("count = " + mListLabelSliders.Length);
        for (int i = 0; i < mListLabelSliders.Length; i++)
        {
            UILabelSlider   labelSlider = mListLabelSliders[i];
            UISlider        slider      = mListSliders[i];
            if (labelSlider == null || slider == null)
                continue;

            float numSoldiers = 0;
            // Reset first, so a troop absent from the saved preset, or a preset never saved,
            // counts as 0 for isUpGradeEnabled.
            mCurrentPresetValue[i] = 0;
            if(presetInfo != null)
            {
                string      troopInfoStr    = presetInfo[1].Str;
                JSONArray   troopInfo       = JSONArray.Parse(troopInfoStr);
                for (int j = 0; j < troopInfo.Length; j++)
                {
                    JSONArray troop = troopInfo[j].Array;
                    int troopID = troop[0].Int;
                    if (troopID != labelSlider.param)
                        continue;

                    int share = troop[1].Int;

                    // A share above 10000 is replaced by 0, not clamped.
                    if (10000 < share)
                        share = 0;

                    // Maps the share to the slider's 0-1 range, e.g. 2500 becomes 0.25.
                    numSoldiers = share / 10000f;

                    mCurrentPresetValue[i] = share;

                    break;
                }
            }

            Debug.Log("valueを代入 i=" + i + " value=" + numSoldiers);
            slider.value = numSoldiers;
        }

        updateTroopsBlock = false;
    }

    // 現在編集中のプリセットのUIを更新する
    public void UpdateCurrentPresetUI()
    {
        decimal numTroop = GetSliderNumTroops();

        GameObject  currentPreset = Common.FindChildObject(itemPreset, "panel");
        UILabel     index       = Common.FindChildObject(currentPreset, "lblIndex").GetComponent<UILabel>();
        UILabel     numSoldiers = Common.FindChildObject(currentPreset, "lblTroops").GetComponent<UILabel>();
        UILocalize  label       = Common.FindChildObject(currentPreset, "lblAvailable").GetComponent<UILocalize>();
        UISprite    mark        = Common.FindChildObject(currentPreset, "sprMark").GetComponent<UISprite>();

        index.text = mCurrentPresetID.ToString();

        JSONArray presetInfo = GetCurrentPresetInfo(mCurrentPresetID);

        // Unsaved preset: OK is live only when some share is set, and Upgrade and its gray image
        // are both hidden. Saved preset: OK is hidden, and Upgrade is live only when a slider
        // differs from its saved value.
        if (presetInfo == null)
        {
            if (0 < numTroop)
            {
                btnOK.SetActive(true);
                imgOkGrayOut.SetActive(false);
            }
            else
            {
                btnOK.SetActive(false);
                imgOkGrayOut.SetActive(true);
            }

            btnUpgrade.SetActive(false);
            imgUpgradeGrayOut.SetActive(false);
        }
        else
        {
            btnOK.SetActive(false);
            imgOkGrayOut.SetActive(false);

            if (isUpGradeEnabled())
            {
                btnUpgrade.SetActive(true);
                imgUpgradeGrayOut.SetActive(false);
            }
            else
            {
                btnUpgrade.SetActive(false);
                imgUpgradeGrayOut.SetActive(true);
            }
        }

        // Shows the total divided by MAX_PERCENTAGE, e.g. 7500 gives 75 before ConvertRateNumber
        // formats it.
        numSoldiers.text = Common.ConvertRateNumber((float)numTroop / MAX_PERCENTAGE, true, false) + " / 100.00%";
        
        // A zero total shows key 972 in red with the X sprite; any other total shows key 971 in
        // green with the O sprite, the same two states UpdatePresetUI uses.
        if (numTroop == 0)
        {
            label.SetKey("972");
            label.GetComponent<UILabel>().color = new Color32(195, 29, 0, 255);
            mark.spriteName = "060_iconX";
        }
        else
        {
            label.SetKey("971");
            label.GetComponent<UILabel>().color = new Color32(144, 255, 0, 255);
            mark.spriteName = "057_iconO";
        }
    }

    // 変更するボタンが有効になるかどうか
    private bool isUpGradeEnabled()
    {
        bool isUpgradeEnabled = false;

        int numTroop = GetSliderNumTroops();

        // Returns true at the first non-null row whose currentValue differs from the saved share
        // in mCurrentPresetValue.
        for (int i = 0; i < mListLabelSliders.Length; i++)
        {
            UILabelSlider labelSlider = mListLabelSliders[i];
            if (labelSlider == null)
                continue;

            if (mCurrentPresetValue[i] != labelSlider.currentValue)
            {
                isUpgradeEnabled = true;
                break;
            }
        }
        return isUpgradeEnabled;
    }

    // UIの更新
    public void UpdatePresetUI(GameObject preset, int presetID)
    {
        // presetID is 1-based when called from UpdateUI. An unsaved preset yields a null troop
        // list and a total of 0.
        JSONArray presetArray = mPresetInfo[1].Array;
        JSONArray bestArray = mPresetInfo[2].Array;

        JSONArray troopInfo = GetTroopInfo(presetArray, presetID);
        float     numTroops = GetNumTroops(troopInfo);

        GameObject  panel       = Common.FindChildObject(preset, "panel");
        UILabel     numSoldiers = Common.FindChildObject(panel, "lblTroops").GetComponent<UILabel>();
        numSoldiers.text = Common.ConvertRateNumber(numTroops / MAX_PERCENTAGE, true, false) + " / 100.00%";
        UILocalize label    = Common.FindChildObject(panel, "lblAvailable").GetComponent<UILocalize>();
        UISprite   mark     = Common.FindChildObject(preset, "panel", "sprMark").GetComponent<UISprite>();
        if (0f < numTroops)
        {
            label.SetKey("971");
            label.GetComponent<UILabel>().color = new Color32(144, 255, 0, 255);
            mark.spriteName = "057_iconO";
        }
        else
        {
            label.SetKey("972");
            label.GetComponent<UILabel>().color = new Color32(195, 29, 0, 255);
            mark.spriteName = "060_iconX";
        }
    }

    // プリセットデータの取得
    public void CallbackGetPresetInfo(JSONArray json)
    {
        int result = (int)json[0].Number;
        if (result == 0)
        {
            // Stored before UpdateUI, which reads mPresetInfo[1].
            mPresetInfo = json;

            JSONArray                   userData        = json[1].Array;
            JSONArray                   troopInfo       = json[2].Array;

            #region プレイヤーが持っている部隊数でプリセットを作成
            // Owned troop counts are pushed into GameData before the rows are built.
            GameData.sGameData.UpdateTroops(troopInfo);

            UpdateUI();

            Debug.Log("自分の部隊 : " + troopInfo);
            #endregion

            // Sized to every owned entry; entries skipped below leave null slots at the end.
            mListLabelSliders   = new UILabelSlider[troopInfo.Length];
            mListSliders        = new UISlider[troopInfo.Length];
            mInputNum           = new UIInput[troopInfo.Length];
            mCurrentPresetValue = new int[troopInfo.Length];

            int number = 0;

            // The tier loop runs from 5 down to 1, so rows appear highest tier first. An entry
            // whose tier is outside 1-5, or whose count is not positive, gets no row.
            for (int tier = 5; 0 < tier; tier--)
            {
                #region プレイヤーが持っている部隊情報
                for (int i = 0; i < troopInfo.Length; i++)
                {
                    JSONArray       troop       = troopInfo[i].Array;
                    int             troopID     = troop[0].Int;

                    if (Common.GetTroopTier(troopID) != tier)
                        continue;

                    int             numTroop    = troop[1].Int;

                    if (numTroop <= 0)
                        continue;

                    GameObject go = (GameObject)Instantiate(Resources.Load("kosresourcesprefabs/GameObjects/panelPresetToMarch"));
                    // Stretches the row's left and right edges to this panel with no offset.
                    go.GetComponent<UIWidget>().leftAnchor.target   = transform;
                    go.GetComponent<UIWidget>().leftAnchor.absolute = 0;
                    go.GetComponent<UIWidget>().rightAnchor.target  = transform;
                    go.GetComponent<UIWidget>().rightAnchor.absolute= 0;
                    go.transform.SetParent(troops.transform, false);

                    UISprite spTroop = Common.FindChildObject(Common.FindChildObject(go, "panelSoldier"), "icon").GetComponent<UISprite>();
                    spTroop.atlas = KOSResources.sKOSResources.GetTroopAtlas(troopID);
                    spTroop.spriteName = Common.GetTroopSpriteName(troopID);

                    UILocalize lbTroopName  = Common.FindChildObject(go, "lblTroopName").GetComponent<UILocalize>();
                    lbTroopName.SetKey(Common.ConvertTroopNameKey(troopID).ToString());

                    GameObject panelTroop   = Common.FindChildObject(go, "panelTroop");

                    UILabel lbTroop         = Common.FindChildObject(panelTroop, "Label").GetComponent<UILabel>();
                    lbTroop.text = "0";

                    UILabelSlider lbSlider  = Common.FindChildObject(panelTroop, "Label").GetComponent<UILabelSlider>();
                    lbSlider.param          = troopID;
                    // OnChangeTroopsNum divides the typed percentage by this value, so 40 maps to
                    // slider value 0.4.
                    lbSlider.maxValue       = 100;

                    UISlider slider = Common.FindChildObject(go, "sliderSoldiers").GetComponent<UISlider>();
                    slider.value = 0;

                    UIInput         input = panelTroop.GetComponent<UIInput>();

                    // The typed-input handler receives this row's label slider, slider and input
                    // through the delegate parameters, in that order.
                    EventDelegate   method = new EventDelegate(this, "OnChangeTroopsNum");

                    method.parameters[0].obj = lbSlider;
                    method.parameters[1].obj = slider;
                    method.parameters[2].obj = input;

                    input.onChange.Add(method);
                    lbSlider.input = input;

                    mListLabelSliders[number]   = lbSlider;
                    mListSliders[number]        = slider;
                    mInputNum[number]           = input;
                    // number counts the rows created and is the shared index into all four
                    // parallel arrays.
                    number++;
                }
                #endregion
            }

            troops.GetComponent<UIGrid>().enabled = true;
        }
    }

    // UIの更新
    private void UpdateUI()
    {
        for (int i = 0; i < presets.Count; i++)
        {
            UpdatePresetUI(presets[i], i + 1);
        }
    }

    public bool UpdateTroops(UILabelSlider lblSlider, out float outParam)
    {
        // Returns true with outParam 0 while loading is blocked or the total is within 10000. It
        // returns false only when the total exceeds 10000 and lblSlider is one of the rows.
        if (updateTroopsBlock)
        {
            outParam = 0f;
            return true;
        }
        bool returnValue = true;
        outParam = 0f;

        int numTroops = GetSliderNumTroops();
        #region 上限を超える場合
        // Excess over 10000. For example, a total of 10500 with this row's slider at 0.40 gives an
        // excess of 500 and outParam 0.40 - 0.05 = 0.35, which brings the total back to 10000.
        numTroops -= 10000;
        if (0 < numTroops)
        {
            for (int i = 0; i < mListLabelSliders.Length; i++)
            {
                if (mListLabelSliders[i] != null && mListLabelSliders[i] == lblSlider)
                {
                    float         num   = mListSliders[i].value;
                    num -= (float)numTroops / 10000f;
                    outParam = num;
                    returnValue = false;
                    break;
                }
            }
            
        }
        #endregion
        return returnValue;
    }

    // 編集中のプリセットの真の値を更新する
    private void UpdateCurrentPresetValue()
    {
        // Reloads the saved shares after a save, using the same troop matching and over-10000 rule
        // as OnClickSetting. A row with no matching entry keeps its previous value.
        JSONArray presetInfo = GetCurrentPresetInfo(mCurrentPresetID);

        for (int i = 0; i < mListLabelSliders.Length; i++)
        {
            UILabelSlider labelSlider   = mListLabelSliders[i];
            UISlider      slider        = mListSliders[i];
            if (labelSlider == null || slider == null)
                continue;

            if (presetInfo != null)
            {
                string      troopInfoStr  = presetInfo[1].Str;
                JSONArray   troopInfo     = JSONArray.Parse(troopInfoStr);
                for (int j = 0; j < troopInfo.Length; j++)
                {
                    JSONArray troop = troopInfo[j].Array;
                    int troopID = troop[0].Int;
                    if (troopID != labelSlider.param)
                        continue;

                    int share = troop[1].Int;

                    if (10000 < share)
                        share = 0; ;

                    mCurrentPresetValue[i] = share;

                    break;
                }
            }
        }
    }

    public void OnClickReset()
    {
        // Sets every slider to 0; saved data changes only through OnClickOK.
        for (int i = 0; i < mListSliders.Length; i++)
        {
            UISlider slider = mListSliders[i];
            if (slider != null)
                slider.value = 0f;
        }
    }

    public void OnClickOK()
    {
        // Request body: presetID plus troopsInfo as [[troopID, currentValue], ...] for every
        // non-null row, rows at 0 included.
        JSONObject  sendParam   = new JSONObject();

        sendParam.Add("presetID", mCurrentPresetID);

        JSONArray   troopsInfo  = new JSONArray();

        for (int i = 0; i < mListLabelSliders.Length; i++)
        {
            UILabelSlider   labelSlider = mListLabelSliders[i];
            if (labelSlider == null)
                continue;

            JSONArray troop = new JSONArray();
            troop.Add(labelSlider.param);
            troop.Add(labelSlider.currentValue);

            troopsInfo.Add(troop);
        }

        sendParam.Add("troopsInfo", troopsInfo);
        
        Network.sNetwork.Send("setPreset", sendParam, CallbackSetPreset, null, true, true, false);
    }

    public void CallbackSetPreset(JSONArray json)
    {
        int     result  = (int)json[0].Number;

        // Order matters here: UpdateCurrentPresetValue must refresh the saved shares before
        // UpdateCurrentPresetUI compares them with the sliders, or Upgrade would stay live after
        // saving. Result codes other than 0 and 1 show nothing.
        if (result == 0)
        {
            // UI更新
            mPresetInfo[1] = json[1].Array;

            // 編集中のプリセットの真の値を更新する
            UpdateCurrentPresetValue();

            // すべて保持しているプリセットのUIを更新する
            UpdateUI();

            // 編集中のプリセットのUIを更新する
            UpdateCurrentPresetUI();

            // AddPopup表示
            UIMgrMenu.Instance.AddInfoPopUp(Localization.Get("2067"), string.Empty, null);
        }
        else if (result == 1)
        {
            // 金不足
            UIMgrMenu.Instance.AddConfirmPopUp(Localization.Get("285"),Localization.Get("1699"), UIMgrMenu.Instance.CallbackConfirmGoToGoldShop, null, Localization.Get("374"), string.Empty);
        }
    }

    public void OnChangeTroopsNum(UILabelSlider lblSlider, UISlider slider, UIInput input)
    {
        // Ignores onChange events not raised by this row's own input.
        if (UIInput.current != input)
            return;

        float   num;
        // Non-numeric text leaves both the field and the slider unchanged.
        if (float.TryParse(input.value, out num))
        {
            // The value is clamped to 0-100, rounded with Utility.ToRoundDown(…, 2) and written
            // back to the field. For example, 120 becomes 100 and slider value 1, and 37.5 becomes
            // slider value 0.375.
            num = Mathf.Min(MAX_PERCENTAGE, num);
            num = Mathf.Max(0, num);

            decimal decNum = (decimal)Utility.ToRoundDown(num, 2);
            input.value         = decNum.ToString();
            decNum /= (decimal)lblSlider.maxValue;
            slider.value        = (float)decNum;
        }
    }
}
