using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Resources kept loaded by path; emptied before a scene switch so the unload can free them.
/// </summary>
public static class ResourcesCache
{
	private static Dictionary<string, Object> sCache = new Dictionary<string, Object>();

	public static void Clear()
	{
		sCache.Clear();
	}
}
