using System;
using UnityEngine;

public static class Utility
{
	/// <summary>
	/// value rounded down to digits decimals, e.g. 37.456 to 2 digits gives 37.45.
	/// </summary>
	public static float ToRoundDown(float value, int digits)
	{
		decimal scale = (decimal)Math.Pow(10, digits);
		return (float)(Math.Floor((decimal)value * scale) / scale);
	}

	/// <summary>
	/// Moves child under parent keeping its local position, rotation and scale.
	/// </summary>
	public static void SetParentSaveChildLocalTransform(Transform parent, Transform child)
	{
		Vector3 position = child.localPosition;
		Quaternion rotation = child.localRotation;
		Vector3 scale = child.localScale;
		child.SetParent(parent);
		child.localPosition = position;
		child.localRotation = rotation;
		child.localScale = scale;
	}
}
