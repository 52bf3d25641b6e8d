using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Boomlagoon.JSON;
using UnityEngine;

/// <summary>
/// The host's (the Unity player's) part: starts the game's boot object, runs frames, and does what a person does on
/// the screen (a button's message, typing into an input). The start and the tests drive the game through it.
/// </summary>
public static class Host
{
	const BindingFlags ANY = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

	/// <summary>
	/// The replies file, if given, is an object of command names and their reply arrays.
	/// </summary>
	public static void Start(string repliesFile = null)
	{
		Player.Reset();
		GameServer.Reset();
		if (repliesFile != null)
			foreach (var pair in JSONObject.Parse(File.ReadAllText(repliesFile)))
				GameServer.SetReply(pair.Key, pair.Value.ToString());
		new GameObject("KOSStart").AddComponent<KOSStart>();
		Player.Run(0.3f);
	}

	/// <summary>
	/// The live component of that type (by its class name), the last created first.
	/// </summary>
	public static Component Find(string type)
	{
		return Player.AllObjects().Reverse().Where(g => g.activeInHierarchy)
			.SelectMany(g => g.GetComponents<Component>()).FirstOrDefault(c => c.GetType().Name == type);
	}

	/// <summary>
	/// "Type.Method [arg]": sends the message a button would send to the live component of that type; a GameObject
	/// argument is given by its name or path.
	/// </summary>
	public static void Click(string target, string arg = null)
	{
		string[] parts = target.Split('.');
		Component c = Find(parts[0]);
		if (c == null) throw new ArgumentException("no live " + parts[0]);
		MethodInfo m = null;
		for (Type t = c.GetType(); m == null && t != null; t = t.BaseType)
			m = t.GetMethods(ANY | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == parts[1] && x.GetParameters().Length <= 1);
		if (m == null) throw new ArgumentException(parts[0] + " has no " + parts[1]);
		object[] args = m.GetParameters().Select(p => p.ParameterType == typeof(GameObject) ? (object)GameObject.Find(arg)
			: p.HasDefaultValue && arg == null ? p.DefaultValue : Convert.ChangeType(arg, p.ParameterType)).ToArray();
		m.Invoke(c, args);
		Player.Run(0.3f);
	}

	/// <summary>
	/// "Type.field text": types the text into that UIInput (a field, or a child by name or path) and submits it.
	/// </summary>
	public static void Input(string target, string text)
	{
		string[] parts = target.Split('.');
		Component c = Find(parts[0]);
		if (c == null) throw new ArgumentException("no live " + parts[0]);
		FieldInfo f = null;
		for (Type t = c.GetType(); f == null && t != null; t = t.BaseType)
			f = t.GetField(parts[1], ANY | BindingFlags.DeclaredOnly);
		object v = f != null ? f.GetValue(c) : Common.FindTransform(c.transform, parts[1].Split('/'));
		UIInput input = v as UIInput ?? (v as GameObject ?? (v as Component)?.gameObject)?.GetComponent<UIInput>();
		if (input == null) throw new ArgumentException(target + " is no input");
		input.value = text;
		input.Submit();
		Player.Run(0.3f);
	}

	/// <summary>
	/// The screen: each active object that shows a text, by its path, with the text.
	/// </summary>
	public static string Show()
	{
		StringBuilder sb = new StringBuilder();
		foreach (GameObject go in Player.AllObjects().Where(g => g.activeInHierarchy))
		{
			UILabel label = go.GetComponent<UILabel>();
			if (go.transform.parent == null)
				sb.AppendLine("[" + go.name + "]");
			else if (label != null && !string.IsNullOrEmpty(label.text))
				sb.AppendLine("  " + PathOf(go.transform) + ": " + label.text);
		}
		return sb.ToString();
	}

	static string PathOf(Transform t)
	{
		return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
	}
}
