/*
 * Fills an event information popup from the second element of a JSON array, which holds a banner
 * URL and overview and description strings for each language. SetData starts a coroutine that
 * downloads the banner and fills the labels right away. OnDestroy destroys the downloaded texture
 * when the popup goes away. When SNS is off, Start collapses the SNS button area and removes its
 * children.
 */
using System;
using System.Collections;

using UnityEngine;
using Boomlagoon.JSON;

public class UIMgrEventInformationCollect : UIPopUpRoot {

	[SerializeField] private UITexture					mainBanner;
	[SerializeField] private UILabel					overviewLabel;
	[SerializeField] private UILabel					descriptionLabel;
	[SerializeField] private UIWidget					snsButtons;

	private bool enableSNS;

	private JSONArray mData;

	private const int IMAGE_INDEX = 3;

	private void Start () {

		if (!enableSNS) {
			snsButtons.bottomAnchor.absolute = 0;
			NGUITools.DestroyChildren(snsButtons.transform);
		}

	}

	private void OnDestroy() {
		if (null != mainBanner.mainTexture) {
			UnityEngine.Object.Destroy (mainBanner.mainTexture);
		}
	}

	IEnumerator SetBannerImage(string url){

		WWW www = new WWW (url);

		yield return www;

		mainBanner.mainTexture = www.texture;
		www.Dispose ();

	}

	public void SetData(JSONArray data){
		mData = data;

		// Only element 1 of the array is read; its entries sit at fixed positions, with index 3
		// holding the banner URL.
		JSONArray values = mData [1].Array;

		StartCoroutine (SetBannerImage(values[IMAGE_INDEX].Str));

		Common.LANGUAGE kosLanguage = Common.GetKosLanguage ();

		int overviewIndex = 4;
		int descriptionIndex = 7;

		// Languages without a case keep the KR indexes 4 and 7.
		switch (kosLanguage) {
		case Common.LANGUAGE.KR:
			overviewIndex = 4;
			descriptionIndex = 7;
			break;
		case Common.LANGUAGE.JP:
			overviewIndex = 5;
			descriptionIndex = 8;
			break;
		case Common.LANGUAGE.EN:
			overviewIndex = 6;
			descriptionIndex = 9;
			break;
		case Common.LANGUAGE.ZH_HANS:
			overviewIndex = 17;
			descriptionIndex = 19;
			break;
		case Common.LANGUAGE.ZH_HANT:
			overviewIndex = 18;
			descriptionIndex = 20;
			break;
		}

		overviewLabel.text = values [overviewIndex].Str;
		descriptionLabel.text = values [descriptionIndex].Str;
	}
}
