// Stand-in for the socket.io client plugin (SocketIOComponent, SocketIOEvent) and its JSON type JSONObject2; it talks to the in-process GameServer.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Boomlagoon.JSON;
using UnityEngine;

namespace SocketIO
{
	public class SocketIOEvent
	{
		public string name { get; set; }
		public JSONObject2 data { get; set; }

		public SocketIOEvent(string name, JSONObject2 data = null)
		{
			this.name = name;
			this.data = data;
		}

		public override string ToString() { return string.Format("[SocketIOEvent: name={0}, data={1}]", name, data); }
	}

	// Emits go to GameServer (held while not connected, sent on Connect, as socket.io clients buffer them).
	// Acks and pushes arrive on the next frame: what is queued during a frame is delivered by the next frame's Update, in order.
	// Connect() raises "open". Close() drops what has not arrived yet.
	public class SocketIOComponent : MonoBehaviour
	{
		public bool autoConnect = true;

		public bool IsConnected { get; private set; }

		readonly Dictionary<string, List<Action<SocketIOEvent>>> handlers = new Dictionary<string, List<Action<SocketIOEvent>>>();
		readonly List<Action> unsent = new List<Action>();
		readonly Queue<KeyValuePair<int, Action>> arriving = new Queue<KeyValuePair<int, Action>>();

		public void Start()
		{
			if (autoConnect && !IsConnected)
				Connect();
		}

		public void Update()
		{
			while (arriving.Count > 0 && arriving.Peek().Key < Time.frameCount)
				arriving.Dequeue().Value();
		}

		public void OnDestroy()
		{
			IsConnected = false;
			GameServer.sockets.Remove(this);
		}

		public void Connect()
		{
			IsConnected = true;
			if (!GameServer.sockets.Contains(this))
				GameServer.sockets.Add(this);
			Deliver("open", null);
			List<Action> held = new List<Action>(unsent);
			unsent.Clear();
			foreach (Action send in held)
				send();
		}

		public void Close()
		{
			IsConnected = false;
			GameServer.sockets.Remove(this);
			arriving.Clear();
		}

		public void On(string ev, Action<SocketIOEvent> callback)
		{
			if (!handlers.ContainsKey(ev))
				handlers[ev] = new List<Action<SocketIOEvent>>();
			handlers[ev].Add(callback);
		}

		public void Off(string ev, Action<SocketIOEvent> callback)
		{
			if (handlers.ContainsKey(ev))
				handlers[ev].Remove(callback);
		}

		public void Emit(string ev) { Emit(ev, null, null); }
		public void Emit(string ev, JSONObject2 data) { Emit(ev, data, null); }

		public void Emit(string ev, JSONObject2 data, Action<JSONObject2> action)
		{
			string text = data == null ? null : data.ToString();
			if (IsConnected)
				GameServer.Receive(this, ev, text, action);
			else
				unsent.Add(() => GameServer.Receive(this, ev, text, action));
		}

		// Called by GameServer: queues an ack or an event for a later frame.
		internal void Queue(Action arrival) { arriving.Enqueue(new KeyValuePair<int, Action>(Time.frameCount, arrival)); }

		internal void Deliver(string ev, JSONObject2 data)
		{
			Queue(() =>
			{
				List<Action<SocketIOEvent>> list;
				if (!handlers.TryGetValue(ev, out list))
					return;
				SocketIOEvent e = new SocketIOEvent(ev, data);
				foreach (Action<SocketIOEvent> handler in list.ToArray())
					handler(e);
			});
		}
	}
}

// The socket plugin's JSON value: null, string, number, bool, object (keys + list) or array (list).
public class JSONObject2
{
	enum Kind { Null, String, Number, Bool, Object, Array }

	Kind kind;
	public string str;
	double n;
	long i;
	bool useInt;
	bool b;
	List<JSONObject2> list = new List<JSONObject2>();
	public List<string> keys = new List<string>();

	public JSONObject2() { }

	// Parses JSON text; bad text gives a null value.
	public JSONObject2(string json)
	{
		JSONArray wrap = JSONArray.Parse("[" + json + "]");
		if (wrap != null && wrap.Length == 1)
			From(wrap[0]);
	}

	void From(JSONValue v)
	{
		if (v == null)
			return;
		switch (v.Type)
		{
			case JSONValueType.String: kind = Kind.String; str = v.Str; break;
			case JSONValueType.Boolean: kind = Kind.Bool; b = v.Boolean; break;
			case JSONValueType.Number:
				kind = Kind.Number;
				useInt = long.TryParse(v.Str, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out i);
				n = useInt ? i : v.Number;
				break;
			case JSONValueType.Array:
				kind = Kind.Array;
				foreach (JSONValue e in v.Array)
				{
					JSONObject2 o = new JSONObject2();
					o.From(e);
					list.Add(o);
				}
				break;
			case JSONValueType.Object:
				kind = Kind.Object;
				foreach (KeyValuePair<string, JSONValue> kv in v.Obj)
				{
					JSONObject2 o = new JSONObject2();
					o.From(kv.Value);
					Put(kv.Key, o);
				}
				break;
		}
	}

	static JSONObject2 Num(long value) { return new JSONObject2 { kind = Kind.Number, i = value, n = value, useInt = true }; }
	static JSONObject2 Text(string value) { return new JSONObject2 { kind = value == null ? Kind.Null : Kind.String, str = value }; }

	public int Count { get { return list.Count; } }

	// A string holding a number reads as that number.
	public long Long
	{
		get
		{
			long l;
			if (kind == Kind.String && long.TryParse(str, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out l))
				return l;
			return kind != Kind.Number ? 0 : useInt ? i : (long)n;
		}
	}

	public int Int { get { return (int)Long; } }

	public JSONObject2 this[int index] { get { return list[index]; } }
	public JSONObject2 this[string key] { get { return GetField(key); } }

	public bool HasField(string name) { return kind == Kind.Object && keys.Contains(name); }

	public JSONObject2 GetField(string name)
	{
		int k = kind == Kind.Object ? keys.IndexOf(name) : -1;
		return k < 0 ? null : list[k];
	}

	void Put(string name, JSONObject2 value)
	{
		if (kind != Kind.Object)
		{
			kind = Kind.Object;
			list.Clear();
			keys.Clear();
		}
		keys.Add(name);
		list.Add(value);
	}

	void Set(string name, JSONObject2 value)
	{
		int k = kind == Kind.Object ? keys.IndexOf(name) : -1;
		if (k < 0) Put(name, value);
		else list[k] = value;
	}

	public void AddField(string name, string value) { Put(name, Text(value)); }
	public void AddField(string name, int value) { Put(name, Num(value)); }
	public void AddField(string name, long value) { Put(name, Num(value)); }
	public void SetField(string name, string value) { Set(name, Text(value)); }
	public void SetField(string name, int value) { Set(name, Num(value)); }

	void Append(JSONObject2 value)
	{
		if (kind != Kind.Array)
		{
			kind = Kind.Array;
			list.Clear();
			keys.Clear();
		}
		list.Add(value);
	}

	public void Add(int value) { Append(Num(value)); }
	public void Add(string value) { Append(Text(value)); }
	public void Add(JSONObject2 value) { Append(value ?? new JSONObject2()); }

	public static implicit operator bool(JSONObject2 o) { return o != null; }

	// Into the game's JSON library, by text.
	public static implicit operator JSONValue(JSONObject2 o) { return o == null ? null : JSONArray.Parse("[" + o + "]")[0]; }

	public override string ToString()
	{
		StringBuilder sb = new StringBuilder();
		Write(sb);
		return sb.ToString();
	}

	void Write(StringBuilder sb)
	{
		switch (kind)
		{
			case Kind.String: sb.Append(((JSONValue)str).ToString()); break;
			case Kind.Number: sb.Append(useInt ? i.ToString(CultureInfo.InvariantCulture) : n.ToString("R", CultureInfo.InvariantCulture)); break;
			case Kind.Bool: sb.Append(b ? "true" : "false"); break;
			case Kind.Array:
			case Kind.Object:
				sb.Append(kind == Kind.Array ? '[' : '{');
				for (int k = 0; k < list.Count; k++)
				{
					if (k > 0) sb.Append(',');
					if (kind == Kind.Object) sb.Append(((JSONValue)keys[k]).ToString()).Append(':');
					list[k].Write(sb);
				}
				sb.Append(kind == Kind.Array ? ']' : '}');
				break;
			default: sb.Append("null"); break;
		}
	}
}
