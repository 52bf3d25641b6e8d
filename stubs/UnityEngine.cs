// Stand-in for the Unity engine: objects, components and their lifecycle, coroutines, resources/prefabs, scenes and a small player loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public class Object
	{
		internal bool mDestroyed;
		string mName = "";
		public virtual string name { get { return mName; } set { mName = value ?? ""; } }
		static bool Dead(Object o) { return (object)o == null || o.mDestroyed; }
		public static implicit operator bool(Object o) { return !Dead(o); }
		public static bool operator ==(Object a, Object b) { bool da = Dead(a), db = Dead(b); return da || db ? da && db : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o == null ? Dead(this) : ReferenceEquals(this, o); }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static Object Instantiate(Object original) { return Engine.Clone(original, null, false, null, null); }
		public static Object Instantiate(Object original, Transform parent) { return Engine.Clone(original, parent, false, null, null); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Clone(original, null, false, null, null); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Engine.Clone(original, null, false, position, rotation); }
		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { if (obj) Engine.QueueDestroy(obj, t); }
		public static void DestroyObject(Object obj) { Destroy(obj, 0f); }
		public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go) go.transform.root.gameObject.mKeep = true;
		}
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object FindObjectOfType(Type type) { return Engine.FindAll(type).FirstOrDefault(); }
	}

	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Component : Object
	{
		internal GameObject mGameObject;
		internal bool mAwoken, mOn, mStarted, mStartQueued;
		public GameObject gameObject { get { return mGameObject; } }
		public Transform transform { get { return mGameObject?.transform; } }
		public override string name { get { return mGameObject != null ? mGameObject.name : base.name; } set { if (mGameObject != null) mGameObject.name = value; else base.name = value; } }
		public T GetComponent<T>() { return mGameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return mGameObject.GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive) { return mGameObject.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>() { return mGameObject.GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return mGameObject.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return mGameObject.GetComponentInParent<T>(); }
		public void SendMessage(string methodName) { mGameObject.SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { mGameObject.SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
	}

	public class Behaviour : Component
	{
		bool mEnabled = true;
		public bool enabled { get { return mEnabled; } set { if (mEnabled == value) return; mEnabled = value; Engine.Refresh(this); } }
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartRoutine(this, routine); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = Engine.FindMethod(GetType(), methodName);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			Coroutine c = Engine.StartRoutine(this, (IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null));
			if (c != null) c.mMethod = methodName;
			return c;
		}
		public void StopCoroutine(Coroutine routine) { Engine.StopRoutines(this, c => c == routine); }
		public void StopCoroutine(string methodName) { Engine.StopRoutines(this, c => c.mMethod == methodName); }
		public void StopAllCoroutines() { Engine.StopRoutines(this, c => true); }
		public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.AddInvoke(this, methodName, time, repeatRate); }
		public void CancelInvoke() { Engine.sInvokes.RemoveAll(i => i.owner == this); }
	}

	public class GameObject : Object
	{
		internal List<Component> mComponents = new List<Component>();
		internal bool mActive = true, mInScene, mKeep;
		Transform mTransform;
		public string tag = "Untagged";
		public int layer;
		public GameObject(string name) : this(name, true) { }
		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			mInScene = inScene;
			mTransform = new Transform();
			mTransform.mGameObject = this;
			mComponents.Add(mTransform);
			if (inScene) Engine.sObjects.Add(this);
		}
		public Transform transform { get { return mTransform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return mActive; } }
		public bool activeInHierarchy { get { return mActive && (mTransform.mParent == null || mTransform.mParent.mGameObject.activeInHierarchy); } }
		public void SetActive(bool value)
		{
			if (mActive == value) return;
			mActive = value;
			Engine.RefreshTree(this);
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			if (type == typeof(Transform)) return mTransform;
			Component c = Engine.NewComponent(this, type);
			Engine.Refresh(c);
			return c;
		}
		public T GetComponent<T>() { foreach (Component c in mComponents) if (c is T t && !c.mDestroyed) return t; return default(T); }
		public Component GetComponent(Type type) { foreach (Component c in mComponents) if (type.IsInstanceOfType(c) && !c.mDestroyed) return c; return null; }
		public T[] GetComponents<T>() { return mComponents.Where(c => !c.mDestroyed).OfType<T>().ToArray(); }
		internal IEnumerable<GameObject> Tree(bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) yield break;
			yield return this;
			foreach (Transform t in mTransform.mChildren.ToArray())
				foreach (GameObject g in t.mGameObject.Tree(includeInactive)) yield return g;
		}
		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return Tree(includeInactive).SelectMany(g => g.GetComponents<T>()).ToArray(); }
		public T GetComponentInParent<T>()
		{
			for (Transform t = mTransform; t != null; t = t.mParent)
				if (t.mGameObject.activeInHierarchy) { T c = t.mGameObject.GetComponent<T>(); if (c != null) return c; }
			return default(T);
		}
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!Engine.Send(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public static GameObject Find(string name) { return Engine.Find(name); }
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform mParent;
		internal List<Transform> mChildren = new List<Transform>();
		public Vector3 localPosition = Vector3.zero;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;
		public Transform parent { get { return mParent; } set { SetParent(value, true); } }
		public Transform root { get { Transform t = this; while (t.mParent != null) t = t.mParent; return t; } }
		public int childCount { get { return mChildren.Count; } }
		public Transform GetChild(int index) { return mChildren[index]; }
		public IEnumerator GetEnumerator() { return mChildren.ToArray().GetEnumerator(); }
		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == this || p == mParent && p != null) return;
			Vector3 wp = position; Quaternion wr = rotation; Vector3 ws = lossyScale;
			// A destroyed parent still holds the child until it is detached.
			if ((object)mParent != null) mParent.mChildren.Remove(this);
			mParent = p;
			if (p != null) p.mChildren.Add(this);
			if (worldPositionStays) { position = wp; rotation = wr; Vector3 ps = p != null ? p.lossyScale : Vector3.one; localScale = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z)); }
			Engine.RefreshTree(mGameObject);
		}
		static float Div(float a, float b) { return b == 0f ? a : a / b; }
		public Vector3 lossyScale { get { return mParent == null ? localScale : Vector3.Scale(mParent.lossyScale, localScale); } }
		public Quaternion rotation
		{
			get { return mParent == null ? localRotation : mParent.rotation * localRotation; }
			set { localRotation = mParent == null ? value : Quaternion.Inverse(mParent.rotation) * value; }
		}
		public Vector3 position
		{
			get { return mParent == null ? localPosition : mParent.TransformPoint(localPosition); }
			set { localPosition = mParent == null ? value : mParent.InverseTransformPoint(value); }
		}
		public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 v = Quaternion.Inverse(rotation) * (p - position), s = lossyScale;
			return new Vector3(Div(v.x, s.x), Div(v.y, s.y), Div(v.z, s.z));
		}
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				if (part.Length == 0) continue;
				t = t.mChildren.FirstOrDefault(c => c.mGameObject.name == part);
				if (t == null) return null;
			}
			return t;
		}
		public Transform FindChild(string name) { return Find(name); }
		public int GetSiblingIndex() { return mParent == null ? 0 : mParent.mChildren.IndexOf(this); }
		public void SetSiblingIndex(int index)
		{
			if (mParent == null) return;
			List<Transform> l = mParent.mChildren;
			l.Remove(this);
			l.Insert(Math.Max(0, Math.Min(index, l.Count)), this);
		}
	}

	public class RectTransform : Transform { }

	public class YieldInstruction { }
	public class CustomYieldInstruction : IEnumerator
	{
		public virtual bool keepWaiting { get { return false; } }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}
	public sealed class WaitForSeconds : YieldInstruction { internal float mSeconds; public WaitForSeconds(float seconds) { mSeconds = seconds; } }
	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour mOwner;
		internal string mMethod;
		internal Stack<IEnumerator> mStack = new Stack<IEnumerator>();
		internal bool mDone, mEndOfFrame;
		internal int mReadyFrame;
		internal double mResumeTime;
		internal object mWait;
		internal List<Coroutine> mWaiters = new List<Coroutine>();
	}

	public class AsyncOperation : YieldInstruction
	{
		internal int mReadyFrame;
		internal Action mComplete;
		bool mDone;
		public bool allowSceneActivation = true;
		public bool isDone { get { return mDone; } }
		internal bool TryComplete()
		{
			if (mDone || Time.frameCount < mReadyFrame || !allowSceneActivation) return mDone;
			mDone = true;
			mComplete?.Invoke();
			return true;
		}
	}
	public class ResourceRequest : AsyncOperation
	{
		internal Object mAsset;
		public Object asset { get { return mAsset; } }
	}

	public class TextAsset : Object
	{
		byte[] mBytes;
		internal TextAsset(byte[] bytes) { mBytes = bytes; }
		public string text { get { return System.Text.Encoding.UTF8.GetString(mBytes).TrimStart('\uFEFF'); } }
		public override string ToString() { return text; }
	}

	public class Texture : Object
	{
		public int width, height;
	}
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}
	public class Sprite : Object
	{
		public Texture2D texture;
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, name = texture ? texture.name : "" }; }
	}
	public class Material : Object { }
	public class AudioClip : Object { }
	public class Camera : Behaviour { }
	public class Collider : Component { public bool enabled = true; }
	public class BoxCollider : Collider { public Vector3 size = Vector3.one; }
	public class Renderer : Component
	{
		public bool enabled = true;
		public int sortingOrder;
	}
	public class MeshRenderer : Renderer { }
	public class ParticleSystem : Component { }
	public class AudioSource : Behaviour
	{
		public bool mute;
	}
	// Clips are not played: Play only records the clip name.
	public class Animation : Behaviour
	{
		public string playing;
		public bool isPlaying { get { return playing != null; } }
		public bool Play(string animation) { playing = animation; return true; }
		public void Stop() { playing = null; }
	}
	public class GUIStyle { }

	// No network: a download finishes at once with a blank texture.
	public class WWW : CustomYieldInstruction, System.IDisposable
	{
		public string url;
		public void Dispose() { }
		public WWW(string url) { this.url = url; }
		public Texture2D texture { get { return new Texture2D(2, 2) { name = url }; } }
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public float sqrMagnitude { get { return x * x + y * y; } }
		public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
		public static bool operator ==(Vector2 a, Vector2 b) { return (a - b).sqrMagnitude < 1e-10f; }
		public static bool operator !=(Vector2 a, Vector2 b) { return !(a == b); }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
		public override bool Equals(object o) { return o is Vector2 v && x == v.x && y == v.y; }
		public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2); }
		public override string ToString() { return string.Format("({0:F1}, {1:F1})", x, y); }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public Vector3(float x, float y) { this.x = x; this.y = y; z = 0; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 down { get { return new Vector3(0, -1, 0); } }
		public static Vector3 left { get { return new Vector3(-1, 0, 0); } }
		public static Vector3 right { get { return new Vector3(1, 0, 0); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		public float sqrMagnitude { get { return x * x + y * y + z * z; } }
		public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }
		public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
		public static Vector3 Cross(Vector3 a, Vector3 b) { return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }
		public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { t = Mathf.Clamp01(t); return a + (b - a) * t; }
		public static Vector3 MoveTowards(Vector3 a, Vector3 b, float maxDelta)
		{
			Vector3 d = b - a; float m = d.magnitude;
			return m <= maxDelta || m == 0f ? b : a + d / m * maxDelta;
		}
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator *(float d, Vector3 a) { return a * d; }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
		public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).sqrMagnitude < 1e-10f; }
		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
		public override bool Equals(object o) { return o is Vector3 v && x == v.x && y == v.y && z == v.z; }
		public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2); }
		public override string ToString() { return string.Format("({0:F1}, {1:F1}, {2:F1})", x, y, z); }
	}

	public struct Vector4
	{
		public float x, y, z, w;
		public Vector4(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public override string ToString() { return string.Format("({0:F1}, {1:F1}, {2:F1}, {3:F1})", x, y, z, w); }
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }
		public static Quaternion operator *(Quaternion a, Quaternion b)
		{
			return new Quaternion(a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y, a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x, a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}
		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			if (q.x == 0 && q.y == 0 && q.z == 0 && q.w == 0) q = identity;
			Vector3 u = new Vector3(q.x, q.y, q.z);
			return 2f * Vector3.Dot(u, v) * u + (q.w * q.w - Vector3.Dot(u, u)) * v + 2f * q.w * Vector3.Cross(u, v);
		}
		public static Quaternion Inverse(Quaternion q)
		{
			float n = q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w;
			return n == 0 ? identity : new Quaternion(-q.x / n, -q.y / n, -q.z / n, q.w / n);
		}
		public static Quaternion AngleAxis(float angle, Vector3 axis)
		{
			Vector3 a = axis.normalized; float h = angle * Mathf.Deg2Rad * 0.5f, s = (float)Math.Sin(h);
			return new Quaternion(a.x * s, a.y * s, a.z * s, (float)Math.Cos(h));
		}
		public static Quaternion Euler(float x, float y, float z) { return AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward); }
		public static bool operator ==(Quaternion a, Quaternion b) { return a.x == b.x && a.y == b.y && a.z == b.z && a.w == b.w; }
		public static bool operator !=(Quaternion a, Quaternion b) { return !(a == b); }
		public override bool Equals(object o) { return o is Quaternion q && q == this; }
		public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() ^ z.GetHashCode() ^ w.GetHashCode(); }
		public override string ToString() { return string.Format("({0:F1}, {1:F1}, {2:F1}, {3:F1})", x, y, z, w); }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public Color(float r, float g, float b) : this(r, g, b, 1f) { }
		public static Color white { get { return new Color(1, 1, 1); } }
		public static bool operator ==(Color a, Color b) { return a.r == b.r && a.g == b.g && a.b == b.b && a.a == b.a; }
		public static bool operator !=(Color a, Color b) { return !(a == b); }
		public static implicit operator Color(Color32 c) { return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f); }
		public static implicit operator Color32(Color c) { return new Color32(B(c.r), B(c.g), B(c.b), B(c.a)); }
		static byte B(float f) { return (byte)Math.Round(Mathf.Clamp01(f) * 255f); }
		public override bool Equals(object o) { return o is Color c && c == this; }
		public override int GetHashCode() { return r.GetHashCode() ^ g.GetHashCode() ^ b.GetHashCode() ^ a.GetHashCode(); }
		public override string ToString() { return string.Format("RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a); }
	}

	public struct Color32
	{
		public byte r, g, b, a;
		public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public override string ToString() { return string.Format("RGBA({0}, {1}, {2}, {3})", r, g, b, a); }
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public override string ToString() { return string.Format("(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", x, y, width, height); }
	}

	public struct Bounds { }

	public static class Mathf
	{
		public const float PI = (float)Math.PI, Deg2Rad = PI / 180f, Rad2Deg = 180f / PI;
		public static float Min(float a, float b) { return a < b ? a : b; }
		public static int Min(int a, int b) { return a < b ? a : b; }
		public static float Max(float a, float b) { return a > b ? a : b; }
		public static int Max(int a, int b) { return a > b ? a : b; }
		public static float Clamp(float v, float min, float max) { return v < min ? min : v > max ? max : v; }
		public static int Clamp(int v, int min, int max) { return v < min ? min : v > max ? max : v; }
		public static float Clamp01(float v) { return Clamp(v, 0f, 1f); }
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
		public static int FloorToInt(float f) { return (int)Math.Floor(f); }
		public static int RoundToInt(float f) { return (int)Math.Round(f, MidpointRounding.ToEven); }
		public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
		public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
		public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
		public static void LogException(Exception e) { Console.WriteLine("Exception: " + e); }
	}

	public static class Time
	{
		internal static double sTime, sUnscaled;
		public static float timeScale = 1f;
		public static int frameCount { get; internal set; }
		// Unscaled game time: the player loop's clock, not the wall clock, so runs are repeatable.
		public static float realtimeSinceStartup { get { return (float)sUnscaled; } }
		public static float deltaTime { get { return Player.frameTime * timeScale; } }
	}

	public static class Random
	{
		static System.Random sRng = new System.Random();
		public static int Range(int min, int max) { return max <= min ? min : sRng.Next(min, max); }
		public static float Range(float min, float max) { return min + (float)sRng.NextDouble() * (max - min); }
		public static Vector2 insideUnitCircle { get { double a = sRng.NextDouble() * Math.PI * 2, r = Math.Sqrt(sRng.NextDouble()); return new Vector2((float)(Math.Cos(a) * r), (float)(Math.Sin(a) * r)); } }
	}

	public static class Screen
	{
		public static int width = 1080, height = 1920;
	}

	public static class SystemInfo
	{
		public static int systemMemorySize { get { return 4096; } }
	}

	public enum RuntimePlatform { OSXEditor = 0, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
	public enum SystemLanguage { Chinese = 6, English = 10, Japanese = 22, Korean = 23, ChineseSimplified = 40, ChineseTraditional = 41 }

	public static class Application
	{
		static string sPersistent;
		public delegate void AdvertisingIdentifierCallback(string advertisingId, bool trackingEnabled, string errorMsg);
		public static string version = "1.0.0";
		public static int targetFrameRate = -1;
		public static SystemLanguage systemLanguage = SystemLanguage.English;
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }
		// A folder under the temp dir named after the program; tests may point it elsewhere (PlayerPrefs then reload from there).
		public static string persistentDataPath
		{
			get { if (sPersistent == null) persistentDataPath = Path.Combine(Path.GetTempPath(), "unity-standin", AppDomain.CurrentDomain.FriendlyName); return sPersistent; }
			set { sPersistent = value; Directory.CreateDirectory(value); PlayerPrefs.sPrefs = null; }
		}
		public static bool RequestAdvertisingIdentifierAsync(AdvertisingIdentifierCallback cb) { cb?.Invoke("", false, "not supported"); return false; }
	}

	public static class JsonUtility
	{
		// Serializes the object's public and [SerializeField] fields, as Unity does (a string or number has none: "{}").
		public static string ToJson(object obj)
		{
			if (obj == null) return "";
			Dictionary<string, object> d = new Dictionary<string, object>();
			foreach (FieldInfo f in obj.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				if (!f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), true))) d[f.Name] = f.GetValue(obj);
			return JsonSerializer.Serialize(d, new JsonSerializerOptions { IncludeFields = true });
		}
	}
	public static class PlayerPrefs
	{
		internal static Dictionary<string, string> sPrefs;
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }
		static Dictionary<string, string> Prefs
		{
			get
			{
				if (sPrefs == null)
				{
					string file = FilePath;
					sPrefs = new Dictionary<string, string>();
					try { if (File.Exists(file)) sPrefs = JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)); }
					catch (Exception e) { Debug.LogWarning("PlayerPrefs: " + e.Message); }
				}
				return sPrefs;
			}
		}
		public static void DeleteKey(string key) { Prefs.Remove(key); }
		public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(Prefs)); }
		public static void SetString(string key, string value) { Prefs[key] = "s" + value; }
		public static void SetInt(string key, int value) { Prefs[key] = "i" + value; }
		static string Raw(string key, char kind) { string v; return Prefs.TryGetValue(key, out v) && v.Length > 0 && v[0] == kind ? v.Substring(1) : null; }
		public static string GetString(string key, string defaultValue) { return Raw(key, 's') ?? defaultValue; }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { string v = Raw(key, 'i'); return v != null ? int.Parse(v) : defaultValue; }
		internal static void Clear() { sPrefs = new Dictionary<string, string>(); try { File.Delete(FilePath); } catch { } }
	}

	public static class Resources
	{
		internal static Dictionary<string, Object> sCache = new Dictionary<string, Object>();
		internal static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }
		static readonly string[] sTextExts = { ".json", ".txt", ".bytes" };
		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path, Type systemTypeInstance)
		{
			Type type = systemTypeInstance ?? typeof(Object);
			string key = type.FullName + ":" + path.ToLowerInvariant();
			Object o;
			if (sCache.TryGetValue(key, out o) && o) return o;
			o = null;
			if (type.IsAssignableFrom(typeof(GameObject)) || typeof(Component).IsAssignableFrom(type))
			{
				GameObject prefab = Prefabs.Load(path);
				o = type == typeof(GameObject) || type == typeof(Object) || prefab == null ? prefab : (Object)prefab.GetComponent(type);
			}
			if (o == null && type.IsAssignableFrom(typeof(TextAsset)))
			{
				string file = FindFile(path, sTextExts);
				if (file != null) o = new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileNameWithoutExtension(file) };
			}
			if (o == null && type != typeof(Object) && (typeof(Texture).IsAssignableFrom(type) || type == typeof(Sprite) || type == typeof(AudioClip) || type == typeof(Material)))
			{
				string n = path.Substring(path.LastIndexOf('/') + 1);
				if (type == typeof(Sprite)) o = new Sprite { texture = new Texture2D(2, 2) { name = n } };
				else if (type == typeof(Material)) o = new Material();
				else if (typeof(Texture).IsAssignableFrom(type)) o = new Texture2D(2, 2);
				else o = new AudioClip();
				o.name = n;
			}
			if (o != null) sCache[key] = o;
			return o;
		}
		public static ResourceRequest LoadAsync(string path, Type type)
		{
			ResourceRequest r = new ResourceRequest { mAsset = Load(path, type) };
			Engine.AddOp(r, null);
			return r;
		}
		public static AsyncOperation UnloadUnusedAssets() { AsyncOperation op = new AsyncOperation(); Engine.AddOp(op, null); return op; }
		public static void UnloadAsset(Object assetToUnload) { }

		// Finds <Root>/<path><ext> for the first extension that exists, matching each part of the path without regard to case.
		internal static string FindFile(string path, params string[] exts)
		{
			string dir = Root;
			string[] parts = path.Replace('\\', '/').Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length == 0 || !Directory.Exists(dir)) return null;
			for (int i = 0; i < parts.Length - 1; i++)
			{
				string d = Path.Combine(dir, parts[i]);
				if (!Directory.Exists(d)) d = Directory.GetDirectories(dir).FirstOrDefault(x => string.Equals(Path.GetFileName(x), parts[i], StringComparison.OrdinalIgnoreCase));
				if (d == null) return null;
				dir = d;
			}
			string last = parts[parts.Length - 1];
			foreach (string ext in exts)
			{
				string f = Path.Combine(dir, last + ext);
				if (File.Exists(f)) return f;
			}
			foreach (string ext in exts)
			{
				string f = Directory.GetFiles(dir).FirstOrDefault(x => string.Equals(Path.GetFileName(x), last + ext, StringComparison.OrdinalIgnoreCase));
				if (f != null) return f;
			}
			return null;
		}
	}

	// Builds prefab templates from their JSON descriptions (Resources/<path>.prefab).
	static class Prefabs
	{
		static Dictionary<string, GameObject> sPrefabs = new Dictionary<string, GameObject>();
		static Dictionary<string, Type> sTypes;
		static int sAssemblies;
		static readonly JsonSerializerOptions sJson = new JsonSerializerOptions { IncludeFields = true, PropertyNameCaseInsensitive = true };
		internal static void Clear() { sPrefabs.Clear(); }
		// A defect in a description: logged and kept in Player.exceptions, the rest of the prefab still loads.
		static void Fail(string message) { Engine.Report(new InvalidDataException(message)); }

		internal static GameObject Load(string path)
		{
			string key = path.ToLowerInvariant().Trim('/');
			GameObject go;
			if (sPrefabs.TryGetValue(key, out go) && go) return go;
			string file = Resources.FindFile(path, ".prefab");
			if (file == null) return null;
			JsonDocument doc;
			try { doc = JsonDocument.Parse(File.ReadAllText(file), new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true }); }
			catch (JsonException e) { throw new InvalidDataException(file + ": " + e.Message, e); }
			using (doc)
			{
				List<KeyValuePair<Component, JsonElement>> withFields = new List<KeyValuePair<Component, JsonElement>>();
				go = Node(doc.RootElement, null, Path.GetFileNameWithoutExtension(file), withFields, file);
				sPrefabs[key] = go;
				HashSet<(Component, string)> set = new HashSet<(Component, string)>();
				foreach (KeyValuePair<Component, JsonElement> p in withFields)
					foreach (JsonProperty f in p.Value.EnumerateObject())
					{
						set.Add((p.Key, f.Name));
						try { SetMember(p.Key, f.Name, f.Value, go, file); }
						catch (Exception e) { Fail(file + ": " + p.Key.GetType().Name + "." + f.Name + ": " + e.Message); }
					}
				foreach (GameObject g in go.Tree(true).ToArray())
					foreach (Component c in g.mComponents.ToArray())
						AutoFill(c, set);
			}
			return go;
		}

		static GameObject Node(JsonElement node, Transform parent, string defName, List<KeyValuePair<Component, JsonElement>> withFields, string file)
		{
			JsonElement e;
			GameObject go = new GameObject(node.TryGetProperty("name", out e) ? e.GetString() : defName, false);
			if (node.TryGetProperty("active", out e)) go.mActive = e.GetBoolean();
			if (node.TryGetProperty("tag", out e)) go.tag = e.GetString();
			if (node.TryGetProperty("layer", out e)) go.layer = e.GetInt32();
			if (parent != null) Engine.Attach(go.transform, parent);
			if (node.TryGetProperty("components", out e))
				foreach (JsonElement c in e.EnumerateArray())
				{
					JsonElement tn, fields;
					bool obj = c.ValueKind == JsonValueKind.Object;
					string typeName = obj ? (c.TryGetProperty("type", out tn) ? tn.GetString() : "") : c.GetString();
					Type t = FindType(typeName);
					if (t == null || t.IsAbstract) { Fail(file + ": no component type '" + typeName + "'"); continue; }
					Component comp = t == typeof(Transform) ? go.transform : Engine.NewComponent(go, t);
					if (obj && c.TryGetProperty("fields", out fields)) withFields.Add(new KeyValuePair<Component, JsonElement>(comp, fields));
				}
			if (node.TryGetProperty("children", out e))
				foreach (JsonElement c in e.EnumerateArray()) Node(c, go.transform, "GameObject", withFields, file);
			return go;
		}

		// Component types by full or simple name, from the loaded assemblies that can hold them (the stubs and those referencing them).
		internal static Type FindType(string name)
		{
			Assembly[] all = AppDomain.CurrentDomain.GetAssemblies();
			if (sTypes == null || all.Length != sAssemblies)
			{
				Assembly stubs = typeof(Component).Assembly;
				string stubsName = stubs.GetName().Name;
				sAssemblies = all.Length;
				sTypes = new Dictionary<string, Type>();
				foreach (Assembly a in all)
				{
					if (a != stubs && !a.GetReferencedAssemblies().Any(r => r.Name == stubsName)) continue;
					Type[] types;
					try { types = a.GetTypes(); } catch (ReflectionTypeLoadException ex) { types = ex.Types.Where(x => x != null).ToArray(); }
					foreach (Type x in types)
						if (typeof(Component).IsAssignableFrom(x)) { sTypes[x.FullName] = x; sTypes.TryAdd(x.Name, x); }
				}
			}
			Type t;
			return sTypes.TryGetValue(name, out t) ? t : null;
		}

		static void SetMember(Component comp, string name, JsonElement v, GameObject root, string file)
		{
			for (Type t = comp.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
				if (f != null) { f.SetValue(comp, Value(v, f.FieldType, comp, name, root, file)); return; }
				PropertyInfo p = t.GetProperty(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
				if (p != null && p.CanWrite) { p.SetValue(comp, Value(v, p.PropertyType, comp, name, root, file)); return; }
			}
			Fail(file + ": " + comp.GetType().Name + " has no field '" + name + "'");
		}

		static bool IsRef(Type t) { return t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t); }

		static object Value(JsonElement v, Type t, Component owner, string field, GameObject root, string file)
		{
			if (v.ValueKind == JsonValueKind.Null) return t.IsValueType ? Activator.CreateInstance(t) : null;
			if (t == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
			if (t.IsEnum) return v.ValueKind == JsonValueKind.String ? Enum.Parse(t, v.GetString(), true) : Enum.ToObject(t, v.GetInt64());
			if (t == typeof(bool)) return v.ValueKind == JsonValueKind.True || v.ValueKind == JsonValueKind.Number && v.GetDouble() != 0;
			if (t.IsPrimitive || t == typeof(decimal))
			{
				if (t == typeof(long)) return v.ValueKind == JsonValueKind.String ? long.Parse(v.GetString()) : v.GetInt64();
				double d = v.ValueKind == JsonValueKind.String ? double.Parse(v.GetString(), System.Globalization.CultureInfo.InvariantCulture) : v.GetDouble();
				return Convert.ChangeType(d, t, System.Globalization.CultureInfo.InvariantCulture);
			}
			// A plain value (an EventDelegate parameter's) keeps its JSON kind.
			if (t == typeof(object)) return v.ValueKind == JsonValueKind.String ? v.GetString() : v.ValueKind == JsonValueKind.Number ? v.GetInt64() : (object)(v.ValueKind == JsonValueKind.True);
			// An untyped object reference in a view is an object of the view.
			if (typeof(Object).IsAssignableFrom(t) && v.ValueKind == JsonValueKind.String) return Ref(v.GetString(), t == typeof(Object) ? typeof(GameObject) : t, root, file);
			Type elem = t.IsArray ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
			if (elem != null && (v.ValueKind == JsonValueKind.Array || v.ValueKind == JsonValueKind.Number && IsRef(elem)))
			{
				List<object> items = new List<object>();
				if (v.ValueKind == JsonValueKind.Number)
					for (int i = 0, n = v.GetInt32(); i < n; i++) items.Add(Engine.Carrier(owner.gameObject, field + i, elem, true));
				else
					foreach (JsonElement x in v.EnumerateArray()) items.Add(Value(x, elem, owner, field, root, file));
				IList list = t.IsArray ? Array.CreateInstance(elem, items.Count) : (IList)Activator.CreateInstance(t);
				for (int i = 0; i < items.Count; i++) if (t.IsArray) list[i] = items[i]; else list.Add(items[i]);
				return list;
			}
			if (v.ValueKind == JsonValueKind.Object && t.IsClass && t.IsSerializable)
			{
				// A [Serializable] object (e.g. an EventDelegate) is filled field by field, so that its references resolve.
				object o = Activator.CreateInstance(t, true);
				foreach (JsonProperty p in v.EnumerateObject())
				{
					FieldInfo f = t.GetField(p.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
					PropertyInfo pi = f == null ? t.GetProperty(p.Name) : null;
					if (f != null) f.SetValue(o, Value(p.Value, f.FieldType, owner, field, root, file));
					else if (pi != null && pi.CanWrite) pi.SetValue(o, Value(p.Value, pi.PropertyType, owner, field, root, file));
					else Fail(file + ": " + t.Name + " has no field '" + p.Name + "'");
				}
				return o;
			}
			return JsonSerializer.Deserialize(v.GetRawText(), t, sJson);
		}

		static Object Ref(string s, Type t, GameObject root, string file)
		{
			if (!IsRef(t)) return Resources.Load(s.TrimStart('@'), t);
			// "path:Type" picks the component of that type on the object at path.
			int colon = s.LastIndexOf(':');
			if (colon >= 0) { t = FindType(s.Substring(colon + 1)) ?? t; s = s.Substring(0, colon); }
			GameObject go;
			if (s.StartsWith("@"))
			{
				go = Load(s.Substring(1));
				if (go == null) { Fail(file + ": no prefab '" + s + "'"); return null; }
			}
			else
			{
				Transform tr = root.transform.Find(s);
				if (tr == null) { Fail(file + ": no object '" + s + "'"); return null; }
				go = tr.gameObject;
			}
			if (t == typeof(GameObject)) return go;
			Component c = go.GetComponent(t);
			if (c == null) Fail(file + ": '" + s + "' has no " + t.Name);
			return c;
		}

		// Auto-fill: the serialized engine/NGUI reference fields of game components that the description left empty.
		static void AutoFill(Component comp, HashSet<(Component, string)> set)
		{
			Assembly stubs = typeof(GameObject).Assembly;
			for (Type t = comp.GetType(); t != null && t.Assembly != stubs; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					Type ft = f.FieldType;
					if (f.IsInitOnly || f.IsNotSerialized || !(f.IsPublic || f.IsDefined(typeof(SerializeField), true)) || f.IsDefined(typeof(HideInInspector), true)) continue;
					if (!(ft == typeof(GameObject) || typeof(Component).IsAssignableFrom(ft) && ft.Assembly == stubs)) continue;
					if (set.Contains((comp, f.Name)) || f.GetValue(comp) != null) continue;
					f.SetValue(comp, Engine.Carrier(comp.gameObject, f.Name, ft, false));
				}
		}
	}

	// Engine internals: the scene, lifecycle, cloning, destruction, coroutines and invokes.
	static class Engine
	{
		internal static List<GameObject> sObjects = new List<GameObject>();
		internal static List<Component> sPendingStart = new List<Component>();
		internal static List<Coroutine> sRoutines = new List<Coroutine>();
		internal class Invocation { internal MonoBehaviour owner; internal string method; internal double due; internal float repeat; }
		internal static List<Invocation> sInvokes = new List<Invocation>();
		internal static List<KeyValuePair<Object, double>> sDestroyQueue = new List<KeyValuePair<Object, double>>();
		internal static List<AsyncOperation> sOps = new List<AsyncOperation>();
		static Dictionary<string, MethodInfo> sMethods = new Dictionary<string, MethodInfo>();
		const double Eps = 1e-5;
		internal static bool sInStep;
		// The frame whose coroutine phase comes next: this one's is passed once a frame has begun.
		internal static int NextFrame { get { return sInStep ? Time.frameCount + 1 : Time.frameCount; } }

		internal static MethodInfo FindMethod(Type type, string name, bool withArg = false)
		{
			string key = type.AssemblyQualifiedName + ":" + name + withArg;
			MethodInfo m;
			if (sMethods.TryGetValue(key, out m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethodDefinition).OrderBy(x => withArg ? -x.GetParameters().Length : x.GetParameters().Length).FirstOrDefault();
			sMethods[key] = m;
			return m;
		}

		internal static object Invoke(object target, MethodInfo m, object arg)
		{
			try
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 1 && arg == null && ps[0].ParameterType.IsValueType) arg = Activator.CreateInstance(ps[0].ParameterType);
				return m.Invoke(target, ps.Length == 1 ? new[] { arg } : null);
			}
			catch (TargetInvocationException e) { Report(e.InnerException); }
			catch (ArgumentException e) { Report(e); }
			return null;
		}

		internal static void Report(Exception e)
		{
			Player.exceptions.Add(e);
			Debug.LogException(e);
		}

		internal static void Call(Component c, string message)
		{
			MethodInfo m = FindMethod(c.GetType(), message);
			if (m != null && m.GetParameters().Length == 0) Invoke(c, m, null);
		}

		internal static bool Send(GameObject g, string message, object arg)
		{
			if (g == null || !g.activeInHierarchy) return false;
			bool any = false;
			foreach (Component c in g.mComponents.ToArray())
			{
				if (!(c is MonoBehaviour) || c.mDestroyed) continue;
				MethodInfo m = FindMethod(c.GetType(), message, arg != null);
				if (m == null) continue;
				any = true;
				Invoke(c, m, arg);
			}
			return any;
		}

		internal static Component NewComponent(GameObject g, Type t)
		{
			if (t.IsAbstract || !typeof(Component).IsAssignableFrom(t)) throw new ArgumentException("Cannot add component of type " + t.Name);
			Component c = (Component)Activator.CreateInstance(t, true);
			c.mGameObject = g;
			g.mComponents.Add(c);
			return c;
		}

		// The first descendant of `owner` named `name` carrying `type`, or else a new child of that name carrying it (when `exact`, only direct children are reused).
		internal static object Carrier(GameObject owner, string name, Type type, bool exact)
		{
			IEnumerable<GameObject> pool = exact ? owner.transform.mChildren.Select(x => x.mGameObject) : owner.Tree(true).Skip(1);
			GameObject go = pool.FirstOrDefault(g => g.name == name && (type == typeof(GameObject) || g.GetComponent(type) != null));
			if (go == null)
			{
				go = (exact ? pool.FirstOrDefault(g => g.name == name) : null) ?? new GameObject(name, false);
				if (go.transform.mParent == null) Attach(go.transform, owner.transform);
				if (type != typeof(GameObject) && go.GetComponent(type) == null)
				{
					if (type.IsAbstract) { Report(new InvalidDataException("cannot create an abstract " + type.Name + " for '" + name + "'")); return null; }
					NewComponent(go, type);
				}
			}
			return type == typeof(GameObject) ? (object)go : go.GetComponent(type);
		}

		internal static void Attach(Transform child, Transform parent)
		{
			child.mParent = parent;
			parent.mChildren.Add(child);
		}

		// Brings one component's lifecycle in line with its object's state: Awake, OnEnable/OnDisable, a pending Start.
		internal static void Refresh(Component c)
		{
			if (!(c is MonoBehaviour) || c.mDestroyed || c.mGameObject == null) return;
			GameObject g = c.mGameObject;
			if (!c.mAwoken && g.mInScene && !g.mDestroyed && g.activeInHierarchy)
			{
				c.mAwoken = true;
				Call(c, "Awake");
				if (c.mDestroyed) return;
			}
			bool on = c.mAwoken && g.mInScene && !g.mDestroyed && g.activeInHierarchy && ((Behaviour)c).enabled;
			if (on != c.mOn)
			{
				c.mOn = on;
				Call(c, on ? "OnEnable" : "OnDisable");
			}
			if (c.mOn && !c.mStarted && !c.mStartQueued) { c.mStartQueued = true; sPendingStart.Add(c); }
		}

		internal static void RefreshTree(GameObject root)
		{
			foreach (GameObject g in root.Tree(true).ToArray())
			{
				foreach (Component c in g.mComponents.ToArray()) Refresh(c);
				if (!g.activeInHierarchy) StopRoutines(g, c => true);
			}
		}

		internal static Object Clone(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
		{
			if ((object)original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null)
			{
				Object copy = (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
				copy.mDestroyed = false;
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject root = CloneTree(src, map);
			root.name = src.name + "(Clone)";
			foreach (KeyValuePair<object, object> p in map.ToArray())
				if (p.Key is Component && !(p.Key is Transform)) CopyFields((Component)p.Key, (Component)p.Value, map);
			if (parent != null)
			{
				if (worldPositionStays) { root.transform.localPosition = src.transform.position; root.transform.localRotation = src.transform.rotation; root.transform.localScale = src.transform.lossyScale; }
				root.transform.SetParent(parent, worldPositionStays);
			}
			if (position.HasValue) { root.transform.position = position.Value; root.transform.rotation = rotation.Value; }
			foreach (GameObject g in root.Tree(true)) { g.mInScene = true; sObjects.Add(g); }
			RefreshTree(root);
			return (Object)map[original];
		}

		static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
		{
			GameObject go = new GameObject(src.name, false) { tag = src.tag, layer = src.layer };
			go.mActive = src.mActive;
			map[src] = go;
			map[src.transform] = go.transform;
			Transform st = src.transform, dt = go.transform;
			dt.localPosition = st.localPosition; dt.localRotation = st.localRotation; dt.localScale = st.localScale;
			foreach (Component c in src.mComponents)
			{
				if (c is Transform || c.mDestroyed) continue;
				Component n;
				try { n = (Component)Activator.CreateInstance(c.GetType(), true); }
				catch (Exception) { n = (Component)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(c.GetType()); }
				n.mGameObject = go;
				go.mComponents.Add(n);
				map[c] = n;
			}
			foreach (Transform child in st.mChildren)
				if (!child.mGameObject.mDestroyed) Attach(CloneTree(child.mGameObject, map).transform, dt);
			return go;
		}

		static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
		{
			for (Type t = src.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(src);
					Type vt = v?.GetType();
					// Dictionaries, sets, queues ... keep the clone's own (fresh) collection.
					if (vt != null && vt.IsGenericType && vt.Namespace == "System.Collections.Generic" && vt.GetGenericTypeDefinition() != typeof(List<>)) continue;
					f.SetValue(dst, Remap(v, map));
				}
		}

		// References into the cloned hierarchy point at the clones; arrays, lists and [Serializable] objects (e.g. EventDelegate) are copied.
		static object Remap(object v, Dictionary<object, object> map)
		{
			object r;
			if (v == null || v is string || v.GetType().IsValueType) return v;
			if (map.TryGetValue(v, out r)) return r;
			if (v is Object) return v;
			if (v is Delegate d) return d.Target != null && d.GetInvocationList().Length == 1 && map.TryGetValue(d.Target, out r) ? Delegate.CreateDelegate(d.GetType(), r, d.Method) : v;
			if (v is Array a)
			{
				Array n = (Array)a.Clone();
				if (!a.GetType().GetElementType().IsValueType) for (int i = 0; i < n.Length; i++) n.SetValue(Remap(a.GetValue(i), map), i);
				return n;
			}
			Type t = v.GetType();
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList n = (IList)Activator.CreateInstance(t);
				foreach (object x in (IList)v) n.Add(Remap(x, map));
				return n;
			}
			if (t.IsSerializable && t.Assembly != typeof(object).Assembly)
			{
				object n = map[v] = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(v, null);
				for (; t != null; t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						f.SetValue(n, Remap(f.GetValue(v), map));
				return n;
			}
			return v;
		}

		internal static void QueueDestroy(Object o, float delay) { sDestroyQueue.Add(new KeyValuePair<Object, double>(o, Time.sTime + delay)); }

		internal static void DestroyNow(Object o)
		{
			if (!o) return;
			if (o is Transform) { Debug.LogError("Destroying the transform component is not allowed."); return; }
			if (o is Component c)
			{
				if (c.mOn) { c.mOn = false; Call(c, "OnDisable"); }
				if (c.mAwoken) Call(c, "OnDestroy");
				Forget(c);
				c.mGameObject.mComponents.Remove(c);
				return;
			}
			if (!(o is GameObject go)) { o.mDestroyed = true; return; }
			GameObject[] all = go.Tree(true).ToArray();
			foreach (GameObject g in all)
				foreach (Component x in g.mComponents.ToArray())
					if (x.mOn) { x.mOn = false; Call(x, "OnDisable"); }
			foreach (GameObject g in all)
				foreach (Component x in g.mComponents.ToArray())
					if (x.mAwoken && !x.mDestroyed) Call(x, "OnDestroy");
			foreach (GameObject g in all)
			{
				foreach (Component x in g.mComponents) Forget(x);
				g.mDestroyed = true;
				sObjects.Remove(g);
			}
			if (go.transform.mParent != null) go.transform.mParent.mChildren.Remove(go.transform);
			go.transform.mParent = null;
		}

		static void Forget(Component c)
		{
			c.mDestroyed = true;
			c.mOn = false;
			if (c is MonoBehaviour mb)
			{
				StopRoutines(mb, x => true);
				sInvokes.RemoveAll(i => i.owner == mb);
			}
		}

		internal static IEnumerable<Object> FindAll(Type type)
		{
			foreach (GameObject g in sObjects.ToArray())
			{
				if (g.mDestroyed || !g.activeInHierarchy) continue;
				if (type.IsInstanceOfType(g)) yield return g;
				foreach (Component c in g.mComponents.ToArray())
					if (type.IsInstanceOfType(c) && !c.mDestroyed) yield return c;
			}
		}

		internal static GameObject Find(string name)
		{
			string[] parts = name.Split('/');
			bool rooted = name.StartsWith("/");
			if (rooted) parts = parts.Skip(1).ToArray();
			foreach (GameObject g in sObjects.ToArray())
			{
				if (g.mDestroyed || !g.activeInHierarchy || g.name != parts[parts.Length - 1]) continue;
				Transform t = g.transform;
				int i = parts.Length - 2;
				for (; i >= 0 && t.mParent != null && t.mParent.mGameObject.name == parts[i]; i--) t = t.mParent;
				if (i < 0 && (!rooted || t.mParent == null)) return g;
			}
			return null;
		}

		internal static void AddOp(AsyncOperation op, Action complete)
		{
			op.mReadyFrame = NextFrame;
			op.mComplete = complete;
			sOps.Add(op);
		}

		internal static Coroutine StartRoutine(MonoBehaviour mb, IEnumerator routine)
		{
			if (routine == null) throw new ArgumentNullException("routine");
			if (mb.mGameObject != null && (!mb.mGameObject.activeInHierarchy || !mb.mGameObject.mInScene || mb.mDestroyed))
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { mOwner = mb };
			co.mStack.Push(routine);
			sRoutines.Add(co);
			Advance(co);
			return co;
		}

		internal static void StopRoutines(object owner, Predicate<Coroutine> which)
		{
			foreach (Coroutine co in sRoutines.ToArray())
				if ((co.mOwner == owner || co.mOwner != null && co.mOwner.mGameObject == owner) && which(co)) { co.mDone = true; sRoutines.Remove(co); }
		}

		static void Advance(Coroutine co)
		{
			while (!co.mDone)
			{
				IEnumerator top = co.mStack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Report(e); co.mDone = true; sRoutines.Remove(co); return; }
				if (co.mDone) return;
				if (!more)
				{
					co.mStack.Pop();
					if (co.mStack.Count > 0) continue;
					co.mDone = true;
					sRoutines.Remove(co);
					foreach (Coroutine w in co.mWaiters.ToArray()) if (!w.mDone && w.mWait == co) { w.mWait = null; Advance(w); }
					return;
				}
				object y = top.Current;
				co.mWait = null;
				co.mResumeTime = 0;
				co.mReadyFrame = NextFrame;
				if (y is IEnumerator e2) { co.mStack.Push(e2); continue; }
				if (y is Coroutine c2) { if (c2.mDone) continue; c2.mWaiters.Add(co); co.mWait = c2; return; }
				if (y is WaitForSeconds w2) co.mResumeTime = Time.sTime + w2.mSeconds;
				else if (y is WaitForEndOfFrame) co.mEndOfFrame = true;
				else if (y is AsyncOperation) co.mWait = y;
				return;
			}
		}

		internal static void RunRoutines(bool endOfFrame)
		{
			foreach (Coroutine co in sRoutines.ToArray())
			{
				if (co.mDone) continue;
				if (endOfFrame != co.mEndOfFrame) continue;
				if (!endOfFrame)
				{
					if (co.mWait is Coroutine || co.mWait is AsyncOperation op && !op.isDone) continue;
					if (Time.frameCount < co.mReadyFrame || co.mResumeTime > Time.sTime + Eps) continue;
				}
				co.mEndOfFrame = false;
				Advance(co);
			}
		}

		internal static void AddInvoke(MonoBehaviour mb, string method, float time, float repeat)
		{
			sInvokes.Add(new Invocation { owner = mb, method = method, due = Time.sTime + time, repeat = repeat });
		}

		internal static void RunInvokes()
		{
			foreach (Invocation i in sInvokes.ToArray())
			{
				if (i.due > Time.sTime + Eps || !sInvokes.Contains(i)) continue;
				if (i.repeat < 0) sInvokes.Remove(i); else i.due += Math.Max(i.repeat, Player.frameTime);
				if (!i.owner) { sInvokes.Remove(i); continue; }
				MethodInfo m = FindMethod(i.owner.GetType(), i.method);
				if (m == null) Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
				else Invoke(i.owner, m, null);
			}
		}

		internal static MonoBehaviour[] Behaviours()
		{
			List<MonoBehaviour> r = new List<MonoBehaviour>();
			foreach (GameObject g in sObjects)
				foreach (Component c in g.mComponents)
					if (c is MonoBehaviour mb) r.Add(mb);
			return r.ToArray();
		}
	}

	// The player loop: what the Unity player does each frame. Tests and the example drive it.
	public static class Player
	{
		// Game time one frame lasts.
		public static float frameTime = 0.1f;
		// Exceptions thrown by game code the engine called (messages, coroutines, invokes); logged as Unity logs them, kept here for tests.
		public static List<Exception> exceptions = new List<Exception>();

		// Runs one frame: async operations, pending Starts, Update, coroutines, Invokes, LateUpdate, end-of-frame coroutines, destroys, scene loads; then time advances.
		public static void Step()
		{
			Engine.sInStep = true;
			try { Frame(); }
			finally { Engine.sInStep = false; }
		}

		static void Frame()
		{
			foreach (AsyncOperation op in Engine.sOps.ToArray()) if (op.TryComplete()) Engine.sOps.Remove(op);
			for (bool again = true; again;)
			{
				again = false;
				foreach (Component c in Engine.sPendingStart.ToArray())
				{
					if (c.mDestroyed) { Engine.sPendingStart.Remove(c); continue; }
					if (!c.mOn) continue;
					Engine.sPendingStart.Remove(c);
					c.mStarted = true;
					c.mStartQueued = false;
					again = true;
					Engine.Call(c, "Start");
				}
			}
			foreach (MonoBehaviour mb in Engine.Behaviours()) if (mb.mStarted && mb.mOn) Engine.Call(mb, "Update");
			Engine.RunRoutines(false);
			Engine.RunInvokes();
			foreach (MonoBehaviour mb in Engine.Behaviours()) if (mb.mStarted && mb.mOn) Engine.Call(mb, "LateUpdate");
			Engine.RunRoutines(true);
			foreach (KeyValuePair<Object, double> d in Engine.sDestroyQueue.ToArray())
				if (d.Value <= Time.sTime + 1e-5)
				{
					Engine.sDestroyQueue.Remove(d);
					Engine.DestroyNow(d.Key);
				}
			SceneManager.LoadPending();
			Time.sTime += frameTime * Time.timeScale;
			Time.sUnscaled += frameTime;
			Time.frameCount++;
		}

		// Steps frames until `seconds` of game time have passed (at least one frame).
		public static void Run(float seconds)
		{
			int n = Math.Max(1, (int)Math.Ceiling(seconds / frameTime - 1e-4));
			for (int i = 0; i < n; i++) Step();
		}

		// Destroys every object (also DontDestroyOnLoad ones), clears coroutines, invokes, caches, time, scene state and PlayerPrefs (memory and file).
		public static void Reset()
		{
			foreach (GameObject g in Engine.sObjects.ToArray()) if (g.transform.mParent == null) Engine.DestroyNow(g);
			Engine.sObjects.Clear();
			Engine.sPendingStart.Clear();
			Engine.sRoutines.Clear();
			Engine.sInvokes.Clear();
			Engine.sDestroyQueue.Clear();
			Engine.sOps.Clear();
			Resources.sCache.Clear();
			Prefabs.Clear();
			SceneManager.Clear();
			Time.sTime = Time.sUnscaled = 0;
			Time.frameCount = 0;
			Time.timeScale = 1f;
			PlayerPrefs.Clear();
			exceptions.Clear();
		}

		// Every live scene object (active or not), in creation order.
		public static GameObject[] AllObjects() { return Engine.sObjects.Where(g => !g.mDestroyed).ToArray(); }
	}
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single = 0, Additive = 1 }

	public static class SceneManager
	{
		static List<KeyValuePair<string, LoadSceneMode>> sPending = new List<KeyValuePair<string, LoadSceneMode>>();
		// The scene loads at the end of the current frame, as in Unity.
		public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
		public static void LoadScene(string sceneName, LoadSceneMode mode) { sPending.Add(new KeyValuePair<string, LoadSceneMode>(sceneName, mode)); }
		public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }
		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
		{
			AsyncOperation op = new AsyncOperation();
			Engine.AddOp(op, () => Load(sceneName, mode));
			return op;
		}
		internal static void LoadPending()
		{
			while (sPending.Count > 0)
			{
				KeyValuePair<string, LoadSceneMode> p = sPending[0];
				sPending.RemoveAt(0);
				Load(p.Key, p.Value);
			}
		}
		internal static void Clear() { sPending.Clear(); }

		static void Load(string sceneName, LoadSceneMode mode)
		{
			GameObject prefab = Prefabs.Load("Scenes/" + sceneName);
			if (prefab == null) { Debug.LogError("Scene '" + sceneName + "' couldn't be loaded: no Resources/Scenes/" + sceneName + ".prefab"); return; }
			if (mode == LoadSceneMode.Single)
				foreach (GameObject g in Engine.sObjects.ToArray())
					if (!g.mDestroyed && g.transform.mParent == null && !g.mKeep) Engine.DestroyNow(g);
			GameObject go = (GameObject)Engine.Clone(prefab, null, false, null, null);
			go.name = prefab.name;
		}
	}
}

namespace UnityEngine.iOS
{
	public enum DeviceGeneration
	{
		Unknown = 0, iPhone = 1, iPhone3G = 2, iPhone3GS = 3, iPodTouch1Gen = 4, iPodTouch2Gen = 5, iPodTouch3Gen = 6, iPad1Gen = 7, iPhone4 = 8,
		iPodTouch4Gen = 9, iPad2Gen = 10, iPhone4S = 11, iPad3Gen = 12, iPhone5 = 13, iPodTouch5Gen = 14, iPadMini1Gen = 15, iPad4Gen = 16,
		iPhone5C = 17, iPhone5S = 18, iPadAir1 = 19, iPadMini2Gen = 20, iPadMini3Gen = 23
	}

	// No iOS device here: the generation is Unknown.
	public static class Device
	{
		public static DeviceGeneration generation { get { return DeviceGeneration.Unknown; } }
	}
}

namespace UnityEngine.UI
{
	// A namespace is only visible to another assembly when it holds a type; the game imports it but uses none.
	internal static class NamespaceMarker { }
}
