/// <summary>
/// A rally of another alliance that the menu's alert counts (UIMgrMenu.SetAllianceDefense).
/// </summary>
public class AllianceDefenseDataClass
{
}
