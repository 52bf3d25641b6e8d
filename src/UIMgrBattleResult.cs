/*
 * Fills and shows a battle result pop-up from an indexed JSONObject2 result. Start caches the
 * child widgets, so Init only works after Start has run. Init sets the win or loss title, then
 * fills two side panels with a shogun icon, a name, troop totals and power. The second side also
 * gets a second row of troop counts. Init finally shows six loot values. OnClickClose hides the
 * panel and reports the close to UIMgrMenu.
 */
using UnityEngine;

public class UIMgrBattleResult : MonoBehaviour {

    /// <summary>
    /// Assigned in Start, so it is null until this component has started.
    /// </summary>
    public static UIMgrBattleResult sInstance;

    public GameObject panelBattleResult;

    public UILabel lblResult;
    public UILocalize localResult;

    public GameObject panelLoot;
	
	JSONObject2 mBattleResult;

	// Use this for initialization
	void Start () {
        sInstance = this;

        panelBattleResult = Common.FindChildObject(gameObject, "panelBattleResult");
        lblResult = Common.FindChildObject(panelBattleResult, "lblResult").GetComponent<UILabel>();
        localResult = Common.FindChildObject(panelBattleResult, "lblResult").GetComponent<UILocalize>();
        panelLoot = Common.FindChildObject(panelBattleResult, "panelLoot");
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// mySide chooses the title and panel placement: the side equal to mySide is always drawn in
    /// panel_0. Index 3 holds the remaining troops, index 4 the starting troops, 6 the loot and 7
    /// the power, each listed per group.
    /// </summary>
    public void Init(JSONObject2 battleResult, int mySide)
    {
        UIMgrMenu.Instance.OpenPopUp();

        mBattleResult = battleResult;

        // Index 0 is the winning side's number, compared with mySide to choose the win (green) or loss
        // (red) text.
        int winner = mBattleResult[0].Int;

        if (winner == mySide)
        {
            localResult.SetKey("942");
            lblResult.color = new Color32(0, 190, 0, 255);
        }
        else
        {
            localResult.SetKey("943");
            lblResult.color = new Color32(190, 0, 0, 255);
        }

        for (int i = 0; i < 2; ++i)
        {
            // With mySide = 1, the loop step i = 1 fills panel_0 and i = 0 fills panel_1.
            GameObject panel = Common.FindChildObject(panelBattleResult, "panel_" + (i == mySide ? 0 : 1));

            GameObject panelInfo = Common.FindChildObject(panel, "panelInfo");

            UILabel lblName = Common.FindChildObject(panel, "lblName").GetComponent<UILabel>();

            ShogunIconCard shogunIcon = Common.FindChildObject(panel, "ShogunIconCard").GetComponent<ShogunIconCard>();
            // Side 0 takes its shogun from index 8 and its name from 9; side 1 takes them from 5
            // and 2.
            if (i == 0)
            {
                shogunIcon.SetShogunCode(mBattleResult[8].Int);
                lblName.text = mBattleResult[9].str;
            }
            else
            {
                shogunIcon.SetShogunCode(mBattleResult[5].Int);
                lblName.text = mBattleResult[2].str;
            }

            UILabel lblPower = Common.FindChildObject(panelInfo, "lblPower").GetComponent<UILabel>();

			JSONObject2 listMyTroop = mBattleResult[4][i];
			JSONObject2 listMyRemainTroop = mBattleResult[3][i];

			int nRemains = 0;
			int nDead = 0;
            int nTotal = 0;

            // Each troop entry keeps its count at position 1, and the remaining list is read with
            // the same j. Example: counts 100 and 50 with 60 and 50 remaining give total 150,
            // remains 110, dead 40.
            for (int j = 0; j < listMyTroop.Count; ++j)
            {
                nTotal += listMyTroop[j][1].Int;
                nRemains += listMyRemainTroop[j][1].Int;
            }

            nDead = nTotal - nRemains;

            UILabel lblTotal = Common.FindChildObject(panelInfo, "lblTotal").GetComponent<UILabel>();
			UILabel lblDead = Common.FindChildObject(panelInfo, "lblLost").GetComponent<UILabel>();
			UILabel lblRemains = Common.FindChildObject(panelInfo, "lblLive").GetComponent<UILabel>();

			lblTotal.text = Common.ConvertCommaNumber(nTotal);
			lblDead.text = Common.ConvertCommaNumber(nDead);
			lblRemains.text = Common.ConvertCommaNumber(nRemains);

			// 방벽
			if (i == 1)
			{
				// Group 2 of the troop lists is added only to side 1's panel, in the labels ending
				// in 2.
				listMyTroop = mBattleResult[4][2];
				listMyRemainTroop = mBattleResult[3][2];

				nTotal = 0;
				nDead = 0;
				nRemains = 0;

				for (int j = 0; j < listMyTroop.Count; ++j)
				{
					nTotal += listMyTroop[j][1].Int;
					nRemains += listMyRemainTroop[j][1].Int;
				}

				nDead = nTotal - nRemains;

				UILabel lblTotal2 = Common.FindChildObject(panelInfo, "lblTotal2").GetComponent<UILabel>();
				UILabel lblDead2 = Common.FindChildObject(panelInfo, "lblLost2").GetComponent<UILabel>();
				UILabel lblRemains2 = Common.FindChildObject(panelInfo, "lblLive2").GetComponent<UILabel>();

				lblTotal2.text = Common.ConvertCommaNumber(nTotal);
				lblDead2.text = Common.ConvertCommaNumber(nDead);
				lblRemains2.text = Common.ConvertCommaNumber(nRemains);
			}

            int nPower = mBattleResult[7][i].Int;

            // A positive power value is shown with a leading minus; zero and negative values are
            // shown unchanged.
            if (nPower > 0)
            {
                lblPower.text = "-" + Common.ConvertCommaNumber(nPower);
            }
            else
            {
                lblPower.text = Common.ConvertCommaNumber(nPower);
            }            
        }

        // Loot is shown only when side 0 wins: with a plus sign for mySide 0 and a minus sign
        // otherwise. Any other winner shows "0" in all six labels.
        if (winner == 0)
        {
            for (int i = 0; i < 6; ++i)
            {
                UILabel lblLoot = Common.FindChildObject(panelLoot, "lblRes" + i).GetComponent<UILabel>();
                if (mySide == 0)
                {
                    lblLoot.text = "+ " + Common.ConvertResource(mBattleResult[6][i].Int);
                }
                else
                {
                    lblLoot.text = "- " + Common.ConvertResource(mBattleResult[6][i].Int);
                }
            }
        }
        else
        {
            for (int i = 0; i < 6; ++i)
            {
                UILabel lblLoot = Common.FindChildObject(panelLoot, "lblRes" + i).GetComponent<UILabel>();
                lblLoot.text = "0";
            }
        }

        panelBattleResult.SetActive(true);
    }

    public void OnClickClose()
    {
        panelBattleResult.SetActive(false);
        // The panel is hidden before UIMgrMenu is told the pop-up closed.
        UIMgrMenu.Instance.ClosePopUp(panelBattleResult);
    }
}
