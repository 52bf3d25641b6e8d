// Stand-in for the Facebook and Game Center sign-in wrappers: never signed in; a sign-in attempt calls back at once with failure (false).
using System;
using UnityEngine;

// Reached through the game's MonoSingleton<FacebookManager>.Instance.
public class FacebookManager : MonoBehaviour
{
	public bool isLoggedIn() { return false; }
	public string getUserId() { return string.Empty; }
	public string getToken() { return string.Empty; }
	public void login(Action<bool> callback) { if (callback != null) callback(false); }
}

// Reached through the game's MonoSingleton<GameCenterManager>.Instance.
public class GameCenterManager : MonoBehaviour
{
	public bool isAuthenticated() { return false; }
	public string getUserId() { return string.Empty; }
	public void authenticate(Action<bool> callback) { if (callback != null) callback(false); }
}
