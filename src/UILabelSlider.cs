using UnityEngine;

/// <summary>
/// The text of a slider, on the UILabel of a child of the slider's object. With
/// forceUpdateEveryFrame it counts down to finishTime each frame and, when totalTime is set, also
/// moves the slider to the elapsed share. ChangeValue shows the slider's value out of maxValue.
/// </summary>
public class UILabelSlider : MonoBehaviour
{
	/// <summary>
	/// What the label shows, as set by callers (3: time).
	/// </summary>
	public int type;
	public int maxValue;
	public int valuePerOne;		// the units one of maxValue holds (a preset share: 100, hundredths of a percent)
	public int currentValue;	// the value shown: the slider's share of maxValue
	public int param;			// the caller's tag (a preset row: its troop code)
	[HideInInspector]
	public UIInput input;		// the input that shows the value typed (a preset row, set by UIMgrPreset)

	/// <summary>
	/// Values of type beside the plain numbers.
	/// </summary>
	public enum TYPE
	{
		Resource_Support = 4,	// a resource amount of the resource support popup, capped in total
	}

	public System.Action<UILabelSlider> OnChangeValueListner;	// told each time OnChangeValue runs
	public bool forceUpdateEveryFrame;
	public long finishTime;
	public long totalTime;

	void Update()
	{
		if (!forceUpdateEveryFrame)
			return;

		long remain = finishTime - GameData.sGameData.GetDBTimestamp();
		if (remain < 0)
			remain = 0;
		GetComponent<UILabel>().text = Common.ConvertSecToTimeString(remain);

		if (totalTime > 0)
			transform.parent.GetComponent<UIProgressBar>().value = 1.0f - (float)remain / totalTime;
	}

	/// <summary>
	/// Shows bar's value as "current/maxValue", e.g. 0.4 of 2000 gives "800/2000".
	/// </summary>
	public void ChangeValue(UIProgressBar bar)
	{
		GetComponent<UILabel>().text = Mathf.RoundToInt(bar.value * maxValue) + "/" + maxValue;
	}

	/// <summary>
	/// The slider moved (the one whose onChange runs, else this label's parent): takes its share of
	/// maxValue, in units of valuePerOne, as currentValue and shows it (unless an input shows this
	/// label); a resource support amount then goes by the popup's cap; a preset row's share goes by
	/// the preset's total of 100% and is written in its input in units of maxValue (a percent); the
	/// listener hears of it.
	/// </summary>
	public void OnChangeValue()
	{
		UIProgressBar bar = UIProgressBar.current != null ? UIProgressBar.current : transform.parent.GetComponent<UIProgressBar>();
		currentValue = Mathf.RoundToInt(bar.value * maxValue * Mathf.Max(1, valuePerOne));
		if (input == null)
			GetComponent<UILabel>().text = currentValue.ToString();

		float over;
		if (type == (int)TYPE.Resource_Support && UIPopUpResourceSupport.sInstance != null)
			UIPopUpResourceSupport.sInstance.UpdateResource(this, out over);
		else if (input != null && UIMgrPreset.sInstance != null)
		{
			if (!UIMgrPreset.sInstance.UpdateTroops(this, out over))
			{
				bar.value = over;
				return;
			}
			input.value = ((decimal)currentValue / Mathf.Max(1, valuePerOne)).ToString();
			UIMgrPreset.sInstance.UpdateCurrentPresetUI();
		}

		if (OnChangeValueListner != null)
			OnChangeValueListner(this);
	}
}
