using UnityEngine;
using Boomlagoon.JSON;
using SocketIO;

/// <summary>
/// The connection to the game server. Send emits a command with an ack over the socket, shows the
/// indicator while it waits and hands the reply array to the callback.
/// </summary>
public class Network : MonoBehaviour
{
	public delegate void ActionCallback(JSONArray json);

	public static Network sNetwork;

	public Common.GS_ADDRESS host = Common.GS_ADDRESS.LOCAL;

	public SocketIOComponent mSocket;

	void Awake()
	{
		sNetwork = this;
		mSocket = gameObject.AddComponent<SocketIOComponent>();
	}

	/// <summary>
	/// indicatorObj is hidden while the request waits and shown again with the reply; topBar,
	/// topMenu and notChangeTop go to UIMgrIndicator.IndicatorStart. A closed socket (after a
	/// logout) is connected again first.
	/// </summary>
	public void Send(string cmd, JSONObject data, ActionCallback cb, GameObject indicatorObj = null, bool topBar = true, bool topMenu = true, bool notChangeTop = false)
	{
		if (!mSocket.IsConnected)
			mSocket.Connect();

		UIMgrIndicator.Instance.IndicatorStart(indicatorObj, topBar, topMenu, notChangeTop);

		SendQuiet(cmd, data, (JSONArray json) => {
			UIMgrIndicator.Instance.IndicatorEnd();
			cb(json);
		});
	}

	/// <summary>
	/// Emits the command as it is, without the indicator (a request the player did not ask for),
	/// and hands the reply array to the callback.
	/// </summary>
	public void SendQuiet(string cmd, JSONObject data, ActionCallback cb)
	{
		mSocket.Emit(cmd, new JSONObject2(data.ToString()), (JSONObject2 reply) => cb(JSONArray.Parse(reply.ToString())));
	}
}
