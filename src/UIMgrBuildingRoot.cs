using UnityEngine;

/// <summary>
/// Base of the building screens (academy, farm, forge, storage, watchtower, ...): a UIMgrRoot
/// opened for a building.
/// </summary>
public class UIMgrBuildingRoot : UIMgrRoot
{
}
