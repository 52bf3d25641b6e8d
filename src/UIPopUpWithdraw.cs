using UnityEngine;
using Boomlagoon.JSON;

public class UIPopUpWithdraw : UIPopUpRoot {
	
	public UILabel lblTotalGold;
	public UILabel lblTotalProfit;
	public UILabel lblRate;

	// Use this for initialization
	void Start () {		
		// mParam3[1] holds [total gold, total profit, rate]. The rate is a whole number, for
		// example 15 shows as "15 %".
		JSONArray rewards = mParam3[1].Array;
		
		lblTotalGold.text = Common.ConvertCommaNumber(rewards[0].Long);
		lblTotalProfit.text = Common.ConvertCommaNumber(rewards[1].Long);
		lblRate.text = rewards[2].Int + " %";
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
