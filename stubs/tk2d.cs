// Stand-in for 2D Toolkit (tk2d): sprites, the sprite animator and its clips, UI items, the tile map and the UI audio manager, as the game calls them.
using System;
using System.Collections.Generic;
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
	public int SortingOrder;
	public Bounds GetBounds() { return new Bounds(); }
}

// A clip is held, not drawn: its frames only count time so that a Once clip comes to an end.
public class tk2dSpriteAnimationClip
{
	public enum WrapMode { Loop, Once, RandomLoop }
	public string name;
	public float fps = 30f;
	public int frameCount = 8;
	public WrapMode wrapMode = WrapMode.Loop;
}

// The clips it can play are named in the prefab description (field "clips"); every clip has frameCount frames at fps.
// Reaching frame eventFrame (-1: none) of a clip calls AnimationEventTriggered, as a tk2d event frame does.
public class tk2dSpriteAnimator : MonoBehaviour
{
	public string[] clips;
	public int eventFrame = -1;
	public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip, int> AnimationEventTriggered;
	Dictionary<string, tk2dSpriteAnimationClip> mClips;
	tk2dSpriteAnimationClip mCurrent;
	tk2dSpriteAnimationClip.WrapMode mWrap;
	float mTime, mFps;
	bool mPlaying;

	public bool Playing { get { return mPlaying; } }
	public int CurrentFrame { get { return (int)mTime; } }
	public float ClipFps { get { return mFps; } set { mFps = value; } }

	public tk2dSpriteAnimationClip GetClipByName(string name)
	{
		if (mClips == null)
		{
			mClips = new Dictionary<string, tk2dSpriteAnimationClip>();
			foreach (string n in clips ?? new string[0]) mClips[n] = new tk2dSpriteAnimationClip { name = n };
		}
		tk2dSpriteAnimationClip clip;
		return name != null && mClips.TryGetValue(name, out clip) ? clip : null;
	}

	public void Play(string name)
	{
		tk2dSpriteAnimationClip clip = GetClipByName(name);
		if (clip != null && clip == mCurrent && mPlaying) return;
		PlayFromFrame(name, 0);
	}

	public void Play(string name, tk2dSpriteAnimationClip.WrapMode wrapMode)
	{
		PlayFromFrame(name, 0);
		if (mCurrent != null && mCurrent.name == name) mWrap = wrapMode;
	}

	public void PlayFromFrame(string name, int frame)
	{
		tk2dSpriteAnimationClip clip = GetClipByName(name);
		if (clip == null) { Debug.LogWarning("tk2dSpriteAnimator: no clip " + name); return; }
		mCurrent = clip;
		mWrap = clip.wrapMode;
		mFps = clip.fps;
		mTime = Mathf.Clamp(frame, 0, clip.frameCount - 1);
		mPlaying = true;
	}

	public void Stop() { mPlaying = false; }
	public void StopAndResetFrame() { mPlaying = false; mTime = 0f; }
	public void SetFrame(int frame) { if (mCurrent != null) mTime = Mathf.Clamp(frame, 0, mCurrent.frameCount - 1); }

	void Update()
	{
		if (!mPlaying || mCurrent == null) return;
		int before = (int)mTime, count = mCurrent.frameCount;
		mTime += Time.deltaTime * mFps;
		int passed = (int)mTime - before;
		if (mWrap == tk2dSpriteAnimationClip.WrapMode.Once && mTime >= count) { passed = count - 1 - before; mTime = count - 1; mPlaying = false; }
		else mTime %= count;
		for (int k = 1; k <= passed && AnimationEventTriggered != null; k++)
			if ((before + k) % count == eventFrame) AnimationEventTriggered(this, mCurrent, eventFrame);
	}
}

// A tk2d UI button: a click (the host's tap) sends SendMessageOnClickMethodName to sendMessageTarget.
public class tk2dUIItem : MonoBehaviour
{
	public GameObject sendMessageTarget;
	public string SendMessageOnClickMethodName = "";

	void OnClick()
	{
		if (sendMessageTarget != null && SendMessageOnClickMethodName != "")
			sendMessageTarget.SendMessage(SendMessageOnClickMethodName, SendMessageOptions.RequireReceiver);
	}
}

// The tile map's grid: width x height tiles of tileWidth x tileHeight from the object's position.
public class tk2dTileMap : MonoBehaviour
{
	public int width = 1, height = 1;
	public float tileWidth = 1f, tileHeight = 1f;

	public bool GetTileAtPosition(Vector3 position, out int x, out int y)
	{
		Vector3 p = position - transform.position;
		x = Mathf.FloorToInt(p.x / tileWidth);
		y = Mathf.FloorToInt(p.y / tileHeight);
		return x >= 0 && x < width && y >= 0 && y < height;
	}
}

// The UI click-sound player: Instance is the one in the scene, or null when there is none.
public class tk2dUIAudioManager : MonoBehaviour
{
	static tk2dUIAudioManager sInstance;
	public static tk2dUIAudioManager Instance
	{
		get { if (sInstance == null) sInstance = FindObjectOfType<tk2dUIAudioManager>(); return sInstance; }
	}
}
