/*
 * Base class for these popups. SetParam stores two strings, a JSON array and an optional callback,
 * which subclasses read as mParam, mParam2 and mParam3. OnClose tells the tutorial to check once
 * it is past the HOME step, then removes the popup through PopUpManager.
 */
using UnityEngine;
using Boomlagoon.JSON;

public class UIPopUpRoot : MonoBehaviour {

	public string mParam;
	protected string mParam2;
	protected JSONArray mParam3;
	public PopUpManager.Callback mFunc;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public virtual void OnClose()
	{
		if (UIMgrTutorial.sInstance && UIMgrTutorial.sInstance.isON && (int)UIMgrTutorial.STEP.HOME < (int)UIMgrTutorial.sInstance.mStep) {
			UIMgrTutorial.sInstance.Check (string.Empty, string.Empty);
		}

		PopUpManager.RemovePopUp (this.gameObject);
	}

	public virtual void SetParam(string param1,string param2,JSONArray param3,PopUpManager.Callback func = null)
	{
		mParam = param1;
		mParam2 = param2;
		mParam3 = param3;
		mFunc = func;
	}

}
