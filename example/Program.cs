using System;
using UnityEngine;

/// <summary>
/// The start: runs the game as the Unity player would and reads what a person does, a line at a time:
/// click Type.Method [arg] | input Type.field text | reply command json | push event json | wait seconds | show | quit
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		Host.Start(args.Length > 0 ? args[0] : null);
		Console.Write(Host.Show());
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
				continue;
			try
			{
				switch (words[0])
				{
				case "click": Host.Click(words[1], words.Length > 2 ? words[2] : null); break;
				case "input": Host.Input(words[1], words.Length > 2 ? words[2] : ""); break;
				case "reply": GameServer.SetReply(words[1], words[2]); break;
				case "push": GameServer.Push(words[1], words[2]); Player.Run(0.3f); break;
				case "wait": Player.Run(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture)); break;
				case "show": Console.Write(Host.Show()); break;
				case "quit": return 0;
				default: Console.WriteLine("click | input | reply | push | wait | show | quit"); break;
				}
			}
			catch (Exception e)
			{
				Console.WriteLine("error: " + (e.InnerException ?? e).Message);
			}
		}
		return 0;
	}
}
