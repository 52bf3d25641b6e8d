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
}
