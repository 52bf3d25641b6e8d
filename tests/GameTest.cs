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

	// The enterKingdom reply: level 5, power 123,456, gold 2,500, VIP 3 until a day after login, shogun 1 (level 5,
	// exp 1200), a research job (10 min left) and a castle upgrade (5 min left, within the VIP free time 7 min), my
	// kingdom 9001 on tile (300, 400) of empire 1.
	protected const string EnterKingdomReply = "[0,[5,10,[120000,80000,60000,40000,20000,1500],123456,20,2500,0,0,9001,3,1200,1700086400,0,\"Kingdom77\"],"
		+ "[[1,40100101,5],[2,40100102,3]],{},[[40100102,30101001,0,2,1700000600,600],[1000,40100101,0,1,1700000300,300]],"
		+ "[],[1,5,1200,0,3,10,10,0],[],null,0,[],[],[555,300,400,1,0,\"Kingdom77\",5,1],[],[],[],[],[],[],[],[],[],[],"
		+ "[0,0,0,0],0,0,[],0]";

	/// <summary>
	/// Logs in through the title (login, then the Loading scene) with that enterKingdom reply and waits a second.
	/// </summary>
	protected static void Enter(string enterKingdom = EnterKingdomReply)
	{
		Reply("enterKingdom", enterKingdom);
		Reply("login", "[0,1,\"a@b.c\",\"nick\",77,\"pw\",1700000000,0,0,1]");
		Click("UIMgrTitle.OnClickLogin");
		Input("UIMgrLogin.inputEmail", "a@b.c");
		Input("UIMgrLogin.inputPassword", "secret");
		Click("UIMgrLogin.OnClickSendLogin");
		Wait(1f);
	}

	protected static UIMgrMenu Menu { get { return UIMgrMenu.Instance; } }

	/// <summary>
	/// The live, active clone of that view, the last made first.
	/// </summary>
	protected static GameObject Shown(string name)
	{
		return Player.AllObjects().LastOrDefault(g => g.activeInHierarchy && g.name == name + "(Clone)");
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
