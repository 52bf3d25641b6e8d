using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// A test starts the program as the start does: the engine and the game's state anew, the boot object, the player
/// loop and the game-server stand-in.
/// </summary>
public abstract class GameTest
{
	protected GameTest()
	{
		PopUpManager.mPopUp = false;
		Host.Start();
	}

	protected static void Reply(string command, string json) { GameServer.SetReply(command, json); }

	protected static void Push(string ev, string json) { GameServer.Push(ev, json); Player.Run(0.3f); }

	protected static void Click(string target, string arg = null) { Host.Click(target, arg); }

	protected static void Input(string target, string text) { Host.Input(target, text); }

	protected static void Wait(float seconds) { Player.Run(seconds); }

	/// <summary>
	/// The data of the last request of that command, or null when none was sent.
	/// </summary>
	protected static string Sent(string command)
	{
		return GameServer.Received.LastOrDefault(r => r.name == command)?.data;
	}

	protected static T Live<T>() where T : Component { return (T)Host.Find(typeof(T).Name); }

	/// <summary>
	/// The text of the active label at that path (below any root), or null when none shows.
	/// </summary>
	protected static string Label(string path)
	{
		foreach (GameObject root in Player.AllObjects().Where(g => g.transform.parent == null && g.activeInHierarchy))
		{
			Transform t = root.name == path.Split('/')[0] ? root.transform.Find(path.Substring(path.IndexOf('/') + 1)) : root.transform.Find(path);
			if (t != null && t.gameObject.activeInHierarchy && t.GetComponent<UILabel>() != null)
				return t.GetComponent<UILabel>().text;
		}
		return null;
	}

	/// <summary>
	/// No error in the game's code was caught by the engine.
	/// </summary>
	protected static void NoErrors()
	{
		Assert.True(Player.exceptions.Count == 0, string.Join("\n", Player.exceptions.Select(e => e.ToString())));
	}
}
