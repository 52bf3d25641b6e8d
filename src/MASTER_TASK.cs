/// <summary>
/// Sub codes of the master tasks (job workers 5000 to 5999).
/// </summary>
public enum MASTER_TASK
{
	RECRUITMENT,
	DEV_JINABROS,
	MECA,
}
