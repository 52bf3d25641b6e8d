/// <summary>
/// A pool of reusable objects (the menu keeps one per effect prefab name).
/// </summary>
public class CGameObjectPool<T>
{
}
