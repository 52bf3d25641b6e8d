using UnityEngine;
using Boomlagoon.JSON;

/// <summary>
/// Sends the login (and account creation) to the server, with the social sign-in fields when
/// there are any.
/// </summary>
public static class LoginWrapper
{
	/// <summary>
	/// The reply is [result, siteCode, siteUID, nickName, uid, passwd, dbTimestamp, isNew, -,
	/// empireCode]; result 0 is a success.
	/// </summary>
	public static void Login(JSONObject param, Network.ActionCallback cb)
	{
		Network.sNetwork.Send("login", param, cb);
	}

	public static void AddSNSJsonParam(JSONObject json, SNSLoginParam param, bool checkTemporaryUserToo = false)
	{
		AddSNSJsonParam(json, param.id, param.token, param.platformCode, checkTemporaryUserToo);
	}

	/// <summary>
	/// With checkTemporaryUserToo, the saved temporary account (the _tmp keys) is sent as well, so
	/// the server can join it to the social account.
	/// </summary>
	public static void AddSNSJsonParam(JSONObject json, string id, string token, PlatformCode platformCode, bool checkTemporaryUserToo)
	{
		json.Add("snsID", id);
		json.Add("snsToken", token);
		json.Add("platformCode", (int)platformCode);

		if (checkTemporaryUserToo && PlayerPrefs.GetInt("kos_cbt_site_code_1_tmp", 0) != 0)
		{
			json.Add("tmpSiteCode", PlayerPrefs.GetInt("kos_cbt_site_code_1_tmp", 0));
			json.Add("tmpSiteUID", PlayerPrefs.GetString("kos_cbt_site_uid_1_tmp", string.Empty));
			json.Add("tmpPasswd", PlayerPrefs.GetString("kos_cbt_site_passwd_1_tmp", string.Empty));
		}
	}
}
