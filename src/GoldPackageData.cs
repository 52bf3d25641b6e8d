using Boomlagoon.JSON;

/// <summary>
/// One gold package of the shop (a db_gold_package row by its key): its store product, its art, whether it is on
/// sale now (within its Start..End time window; End 0 = no end) and whether it is a recommended banner.
/// </summary>
public class GoldPackageData
{
	JSONObject mRow;
	string mKey;

	public GoldPackageData(string key)
	{
		mKey = key;
		mRow = ScriptManager.sInstance.GetGoldPackages()[key].Obj;
	}

	public string ProductId			{ get { return mKey; } }
	public string Asset				{ get { return mRow["Asset"].Str; } }
	public string Recommend_Asset	{ get { return mRow["Recommend_Asset"].Str; } }
	public bool IsRecommend			{ get { return mRow["Recommend"].Int != 0; } }
	public int Recommend_Order		{ get { return mRow["Recommend_Order"].Int; } }

	public bool IsSales
	{
		get
		{
			long now = GameData.sGameData.GetDBTimestamp();
			return now >= mRow["Start"].Long && (mRow["End"].Long == 0 || now < mRow["End"].Long);
		}
	}
}
