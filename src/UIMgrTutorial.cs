using UnityEngine;
using System.Collections;

/// <summary>
/// The tutorial's state: whether it runs (isON) and its current step. KOSStart adds it to a
/// DontDestroyOnLoad object. The task item the tutorial points at is the one lifted onto the
/// tutorial layer (UIMgrTutorialStep).
/// </summary>
public class UIMgrTutorial : MonoBehaviour
{
	/// <summary>
	/// Steps in tutorial order; callers compare them with &lt; and &gt;.
	/// </summary>
	public enum STEP
	{
		NONE,
		CREATING_KINGDOM,
		HOME,
		GET_MATERIAL_CONTINUE_START,
		INIT_EMPIRE,
		EMPIRE_TO_KINGDOM,
		KINGDOM_UPGRADE_START,
		TRAIN_TROOPS_1,
		TRAIN_TROOPS_2,
		TRAIN_TROOPS_3,
		TRAIN_TROOPS_5,
		TRAIN_TROOPS_6,
		TREASURE_5,
		TREASURE_10,
		BUILD_BARRACK_6_BEFORE,
		ACADEMY_1,
		ACADEMY_2,
	}

	public static UIMgrTutorial sInstance;

	public bool isON;
	public STEP mStep = STEP.NONE;

	void Awake()
	{
		sInstance = this;
	}

	/// <summary>
	/// True while the tutorial runs; it then holds the menu's input.
	/// </summary>
	public bool on()
	{
		return isON;
	}

	/// <summary>
	/// Preloads the tutorial's resources. They ship with the game, so there is nothing to wait for.
	/// </summary>
	public IEnumerator LoadResource()
	{
		yield return null;
	}

	public void SetStep(STEP step)
	{
		mStep = step;
	}

	/// <summary>
	/// Reports a player action (object name, action) to the tutorial. Steps move on only through
	/// SetStep: no step script that maps actions to steps ships with the game.
	/// </summary>
	public void Check(string objectName, string action)
	{
		Debug.Log("Tutorial " + mStep + " check: " + objectName + " " + action);
	}

	/// <summary>
	/// The task item lifted onto the tutorial layer, or null.
	/// </summary>
	public GameObject GetItemTask()
	{
		if (UIMgrTutorialStep.inst == null)
			return null;

		Transform task = Common.FindTransform(UIMgrTutorialStep.inst.transform, "itemTask(Clone)");
		return task != null ? task.gameObject : null;
	}

	/// <summary>
	/// Puts the lifted task item back into its task bar.
	/// </summary>
	public void HideItemTask()
	{
		GameObject task = GetItemTask();
		if (task != null && task == UIMgrTutorialStep.inst.copyObejct)
			UIMgrTutorialStep.inst.ResetParent();
	}

	/// <summary>
	/// Hides the pointing arrow. The tutorial shows none (see Check), so nothing is to hide.
	/// </summary>
	public void HideArrow()
	{
	}
}
