using System.Collections.Generic;

/// <summary>
/// A dictionary that can also drop an entry by its value.
/// </summary>
public class LastDictionary<TKey, TValue> : Dictionary<TKey, TValue>
{
	public bool Remove(TValue value)
	{
		foreach (KeyValuePair<TKey, TValue> pair in this)
		{
			if (Equals(pair.Value, value))
			{
				return Remove(pair.Key);
			}
		}
		return false;
	}
}
