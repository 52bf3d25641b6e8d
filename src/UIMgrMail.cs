using UnityEngine;

/// <summary>
/// The mail panel (UI_ID.MAIL), opened from the menu's mail button; Back closes it.
/// </summary>
public class UIMgrMail : UIMgrRoot
{
}
