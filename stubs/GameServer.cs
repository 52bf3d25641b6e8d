// Stand-in for the game server: it answers each command with the reply its user set, keeps what it received, and pushes events.
using System;
using System.Collections.Generic;
using Boomlagoon.JSON;
using SocketIO;

public static class GameServer
{
	public class Request
	{
		public string name;
		public string data; // JSON text of the emitted data, null when the command had none

		public override string ToString() { return name + " " + data; }
	}

	// Every command received, oldest first.
	public static readonly List<Request> Received = new List<Request>();

	static readonly Dictionary<string, string> replies = new Dictionary<string, string>();
	internal static readonly List<SocketIOComponent> sockets = new List<SocketIOComponent>(); // the connected ones

	// The reply (a JSON array) answers every later emit of the command that asks for an ack, until it is set again;
	// null clears it. A command with no reply gets none.
	public static void SetReply(string command, string jsonArray)
	{
		if (jsonArray == null)
		{
			replies.Remove(command);
			return;
		}
		if (JSONArray.Parse(jsonArray) == null)
			throw new ArgumentException("not a JSON array: " + jsonArray);
		replies[command] = jsonArray;
	}

	// Sends the event, with the JSON data as its payload, to every connected socket.
	public static void Push(string ev, string jsonData)
	{
		if (JSONArray.Parse("[" + jsonData + "]") == null)
			throw new ArgumentException("not JSON: " + jsonData);
		foreach (SocketIOComponent socket in sockets)
			socket.Deliver(ev, new JSONObject2(jsonData));
	}

	// Forgets the replies and the received commands (sockets leave by themselves when closed or destroyed).
	public static void Reset()
	{
		replies.Clear();
		Received.Clear();
	}

	internal static void Receive(SocketIOComponent socket, string command, string data, Action<JSONObject2> ack)
	{
		Received.Add(new Request { name = command, data = data });
		string reply;
		if (ack != null && replies.TryGetValue(command, out reply))
			socket.Queue(() => ack(new JSONObject2(reply)));
	}
}
