/// <summary>
/// Worker codes of the job queue (CommonData.JobInfo.workerCode) that the task bar names. GACHA,
/// TRAINING_OM_1 and BUILDING are the workers whose compact card can also be sped up
/// (UIMgrMenu.OnClickBigTask): treasure house, wall traps and academy.
/// </summary>
public enum WORKER_CODE
{
	PMASTER_1 = 5000,
	HOSPITAL = (int)Common.BUILDING_CODE.HOSPITAL,
	GACHA = (int)Common.BUILDING_CODE.TREASURE_HOUSE,
	TRAINING_OM_1 = (int)Common.BUILDING_CODE.WALL,
	BUILDING = (int)Common.BUILDING_CODE.ACADEMY,
}
