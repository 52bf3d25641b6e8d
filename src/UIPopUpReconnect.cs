using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIPopUpReconnect : MonoBehaviour {

	public UIProgressBar 		barLoading;
	private float 				mMaxProgress = 0.8f;

	public float totalTime = 4f;

	// Use this for initialization
	void Start ()
	{
		StartCoroutine(LoadingCheck(totalTime));
		
		if(UIMgrBattleMonitor.sInstance)
			UIMgrBattleMonitor.sInstance.viewport2.SetActive(false);
		if( UIMgrTutorialStep.inst && UIMgrTutorialStep.inst.copyObejct )
			UIMgrTutorialStep.inst.copyObejct.SetActive(false);
	}

	void OnDestroy()
	{	
		if(UIMgrBattleMonitor.sInstance)
			UIMgrBattleMonitor.sInstance.viewport2.SetActive(true);
		if( UIMgrTutorialStep.inst && UIMgrTutorialStep.inst.copyObejct )
			UIMgrTutorialStep.inst.copyObejct.SetActive(true);
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	public void OnFinishNetworkConnect()
	{
		// Each of the two connection steps raises the cap on the progress bar by 0.1.
		mMaxProgress = mMaxProgress + 0.1f;
	}
	
	public void OnFinishLogin()
	{
		mMaxProgress = mMaxProgress + 0.1f;
	}

	private IEnumerator LoadingCheck(float time)
	{
		float t = 0;
		float startValue = 0;
		
	    // A totalTime of 0 skips the loop and finishes the reconnect at once.
	    while (time != 0)
		{
			if(mMaxProgress < 0.8f)
			{
				t += Time.deltaTime/ time;
				t = Mathf.Min(t, mMaxProgress);
				barLoading.value = t;
				startValue = barLoading.value;
			}
			else
			{
				// t grows by deltaTime/time and stops at mMaxProgress; with totalTime 4 it reaches the
				// 0.8 cap after 3.2 seconds. The bar fills only once both steps have raised the
				// cap to about 1.0, and then the loop ends.
				t += Time.deltaTime/ time;
				t = Mathf.Min(t, mMaxProgress);
				barLoading.value = Mathf.Lerp(startValue, 1, t);
				if(barLoading.value == 1)
				{
					break;
				}
			}
			yield return null;
		}
		KOSStart.sInstance.OnFinishReconnect();
	}
	
}
