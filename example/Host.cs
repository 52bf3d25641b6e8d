using System;
using System.Collections.Generic;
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
	/// "Type.Method [arg]": presses the shown button whose onClick (an input's onChange/onSubmit, a bar's onChange) sends
	/// that method of that type, or taps the shown object of that type that takes "OnClick"; arg names the button (its
	/// name or path, its row's, a text its row shows, or a scene object's place) where several send it. A disabled button sends nothing. A tap on the scene itself
	/// (UIMgrKingdom.OnClickGround ground&lt;position&gt;, UIMgrEmpire.OnClickTile x,y) reaches it when no panel or popup
	/// covers it.
	/// </summary>
	public static void Click(string target, string arg = null)
	{
		string[] parts = target.Split('.');
		if (target == "UIMgrKingdom.OnClickGround" || target == "UIMgrEmpire.OnClickTile")
			TapScene(parts[0], parts[1], arg);
		else
			Press(parts[0], parts[1], arg);
		Player.Run(0.3f);
	}

	static void Press(string type, string method, string arg)
	{
		Component[] buttons = Player.AllObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Component>())
			.Where(c => Sends(c, type, method)).ToArray();
		// Without arg the newest; arg names the button, or else the row (an object above it) that holds it, or else a text
		// that the row shows, or the place "x,y" of an object of the scene: the one listed first of those.
		Component button = arg == null ? buttons.LastOrDefault() : buttons.FirstOrDefault(c => Named(c.transform, arg))
			?? buttons.FirstOrDefault(c => Above(c.transform).Any(t => Named(t, arg)))
			?? buttons.FirstOrDefault(c => Row(c, buttons).GetComponentsInChildren<UILabel>().Any(l => l.text == arg))
			?? buttons.FirstOrDefault(c => c is tk2dUIItem && Mathf.RoundToInt(c.transform.position.x) + "," + Mathf.RoundToInt(c.transform.position.y) == arg);
		if (button == null) throw new ArgumentException("no button sends " + type + "." + method);
		if (button is tk2dUIItem) Uncovered();
		UIInput input = button as UIInput;
		UIProgressBar bar = button as UIProgressBar;
		if (input != null)
		{
			UIInput.current = input;
			EventDelegate.Execute(input.onSubmit.Concat(input.onChange).Where(d => Is(d, type, method)).ToList());
			UIInput.current = null;
		}
		else if (bar != null)
		{
			UIProgressBar.current = bar;
			EventDelegate.Execute(bar.onChange);
			UIProgressBar.current = null;
		}
		else
			button.gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// The row that holds the button: the highest object above it (or itself) that holds no other of those buttons.
	/// </summary>
	static Transform Row(Component button, Component[] buttons)
	{
		Transform row = button.transform;
		while (row.parent != null && !buttons.Any(c => c != button && Above(c.transform).Prepend(c.transform).Contains(row.parent)))
			row = row.parent;
		return row;
	}

	static IEnumerable<Transform> Above(Transform t)
	{
		for (t = t.parent; t != null; t = t.parent)
			yield return t;
	}

	static bool Named(Transform t, string arg)
	{
		return t.name == arg || PathOf(t).EndsWith("/" + arg) || PathOf(t) == arg;
	}

	static bool Sends(Component c, string type, string method)
	{
		if (c is UIButton b) return b.onClick.Any(d => Is(d, type, method));
		if (c is UIInput i) return i.onChange.Concat(i.onSubmit).Any(d => Is(d, type, method));
		if (c is UIProgressBar p) return p.onChange.Any(d => Is(d, type, method));
		return method == "OnClick" && IsType(c.GetType(), type) && c.GetType().GetMethod("OnClick", ANY, Type.EmptyTypes) != null;
	}

	static bool Is(EventDelegate d, string type, string method)
	{
		MonoBehaviour t = d.Target;
		return d.methodName == method && t != null && IsType(t.GetType(), type);
	}

	static bool IsType(Type t, string name)
	{
		for (; t != null; t = t.BaseType)
			if (t.Name == name) return true;
		return false;
	}

	static void TapScene(string type, string method, string arg)
	{
		Uncovered();
		Component c = Find(type);
		if (c == null) throw new ArgumentException("no live " + type);
		MethodInfo m = c.GetType().GetMethod(method);
		m.Invoke(c, new object[] { m.GetParameters()[0].ParameterType == typeof(GameObject) ? GameObject.Find(arg) : arg });
	}

	/// <summary>
	/// A tap on the scene or its objects is refused while a panel or popup covers it.
	/// </summary>
	static void Uncovered()
	{
		if (PopUpManager.mPopUp || UIMgrMenu.Instance != null && (bool)typeof(UIMgrMenu).GetField("mPanel", ANY).GetValue(UIMgrMenu.Instance))
			throw new ArgumentException("a panel or popup covers the scene");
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
