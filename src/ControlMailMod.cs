using UnityEngine;
using Boomlagoon.JSON;

/// <summary>
/// A module of a report mail: a part of the mail body built from one module entry
/// [Common.MAIL_MOD, ...] of the mail row.
/// </summary>
public abstract class ControlMailMod : MonoBehaviour
{
	public abstract void SetData(JSONArray data, JSONArray mailData);
}
