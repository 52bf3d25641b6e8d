/// <summary>
/// The scene the menu is in: the kingdom (default) or the empire world map.
/// </summary>
public enum CURRENT_SCENE
{
	KINGDOM,
	EMPIRE,
}
