using UnityEngine;

/// <summary>
/// Background music state and sound effects. There is no audio device: the state is kept and
/// effects are not heard.
/// </summary>
public class SoundManager : MonoBehaviour
{
	public enum STATE
	{
		NORMAL,
		TUTORIAL,
		READY_ATTACK,
		UNDER_ATTACK,
		ALLIANCE_ATTACK,
		ATTACK,
	}

	public enum SFX
	{
		SYSTEM_MESSAGE,
		SHOGUN_LEVELUP,
		SUCCESS,
		FAIL,
		RESEARCH_START,
	}

	public static SoundManager sInstance;

	STATE mState = STATE.NORMAL;

	void Awake()
	{
		sInstance = this;
	}

	public STATE GetState()
	{
		return mState;
	}

	/// <summary>
	/// Switches the music to the state's track; restart plays it again from the start when the
	/// state does not change.
	/// </summary>
	public void ChangeState(STATE state, bool restart = false)
	{
		mState = state;
	}

	public void Play(SFX sfx, float delay = 0f)
	{
	}
}
