/*
 * Holds a building's position and type codes and hides or shows it by switching its collider and
 * first child mesh renderer together, so a hidden building can't be clicked.
 */
using UnityEngine;

public class UIMgrBuildingChange : MonoBehaviour
{
	[HideInInspector]
	public int positionCode;
	
	

	[HideInInspector]
	public int BuildingCode;
	
	

	private BoxCollider box;

	private MeshRenderer Render;

	private void Awake()
	{
		box = GetComponent<BoxCollider>();
		Render = GetComponentInChildren<MeshRenderer>();
	}

	public void SetEnable(bool Enable)
	{
		if (box)
		{
			box.enabled = Enable;
		}
		if (Render)
		{
			Render.enabled = Enable;
		}
	}
}
