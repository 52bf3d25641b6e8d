/// <summary>
/// The story (visual novel) player. The title hides its own picture while one is running.
/// </summary>
public class UtageManager : MonoSingleton<UtageManager>
{
}
