// Stand-in for the LeanTween tweening library: moves along a Bezier path or to a local position, run by a hidden object on the player loop.
using System.Collections.Generic;
using UnityEngine;

// One running tween; its setters return itself so they can be chained.
public class LTDescr
{
	internal GameObject target;
	internal Vector3 from, to;
	internal LTBezierPath path;
	internal bool local, orientToPath2d, destroyOnComplete;
	internal float time, passed;

	public LTDescr setOrientToPath2d(bool doesOrient2d) { orientToPath2d = doesOrient2d; return this; }
	public LTDescr setDestroyOnComplete(bool doesDestroy) { destroyOnComplete = doesDestroy; return this; }

	// Places the target at fraction t (0..1) of the tween.
	internal void Apply(float t)
	{
		Transform tr = target.transform;
		if (path == null)
		{
			Vector3 p = Vector3.Lerp(from, to, t);
			if (local) tr.localPosition = p; else tr.position = p;
			return;
		}
		Vector3 pos = path.Point(t);
		if (orientToPath2d)
		{
			Vector3 ahead = path.Point(Mathf.Min(1f, t + 0.01f)) - path.Point(Mathf.Max(0f, t - 0.01f));
			if (ahead.x != 0f || ahead.y != 0f) tr.rotation = Quaternion.Euler(0f, 0f, Mathf.Atan2(ahead.y, ahead.x) * Mathf.Rad2Deg);
		}
		tr.position = pos;
	}
}

// Cubic Bezier curves given as groups of four points: start, control 1, control 2, end (the next group starts at the last end).
public class LTBezierPath
{
	public Vector3[] pts;

	public LTBezierPath(Vector3[] pts_) { pts = pts_; }

	internal Vector3 Point(float t)
	{
		int curves = Mathf.Max(1, pts.Length / 4);
		float f = Mathf.Clamp01(t) * curves;
		int i = Mathf.Min(curves - 1, (int)f);
		float u = f - i, v = 1f - u;
		Vector3 a = pts[i * 4], b = pts[i * 4 + 1], c = pts[i * 4 + 2], d = pts[i * 4 + 3];
		return a * (v * v * v) + b * (3f * v * v * u) + c * (3f * v * u * u) + d * (u * u * u);
	}
}

// The static tween calls; the component itself is the hidden runner ("~LeanTween", kept across scene loads).
public class LeanTween : MonoBehaviour
{
	static LeanTween sRunner;
	readonly List<LTDescr> mTweens = new List<LTDescr>();

	public static LTDescr move(GameObject gameObject, Vector3[] to, float time)
	{
		return Add(new LTDescr { target = gameObject, path = new LTBezierPath(to), time = time });
	}

	public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time)
	{
		return Add(new LTDescr { target = gameObject, from = gameObject.transform.localPosition, to = to, local = true, time = time });
	}

	static LTDescr Add(LTDescr d)
	{
		if (sRunner == null)
		{
			GameObject go = new GameObject("~LeanTween");
			DontDestroyOnLoad(go);
			sRunner = go.AddComponent<LeanTween>();
		}
		sRunner.mTweens.Add(d);
		return d;
	}

	void Update()
	{
		foreach (LTDescr d in mTweens.ToArray())
		{
			if (d.target == null) { mTweens.Remove(d); continue; }
			d.passed += Time.deltaTime;
			float t = d.time > 0f ? Mathf.Clamp01(d.passed / d.time) : 1f;
			d.Apply(t);
			if (t < 1f) continue;
			mTweens.Remove(d);
			if (d.destroyOnComplete) Destroy(d.target);
		}
	}
}
