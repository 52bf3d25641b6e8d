/// <summary>
/// Plain data rows the client keeps: marches on the map, jobs of the kingdom, a map location.
/// </summary>
public class CommonData
{
	/// <summary>
	/// Indexes into a map field tile row [tileID, x, y, type, state, name, level, empire].
	/// </summary>
	public enum eMapFieldTile
	{
		X = 1,
		Y = 2,
	}

	public class Location
	{
		public int x;
		public int y;

		public Location(int x, int y)
		{
			this.x = x;
			this.y = y;
		}
	}

	/// <summary>
	/// A march seen on the map. It goes from (mX1,mY1) to (mX2,mY2) between the start and finish
	/// times (server seconds); mMyMarchLocX/Y hold its interpolated tile.
	/// </summary>
	public class MarchInfo
	{
		public long					mMarchID;
		public int					mWorkerCode;
		public Common.MARCH_TYPE	mMarchType;
		public Common.MARCH_STATE	mMarchState;
		public long					mKingdomID;
		public long					mToKingdomID;
		public long					mAllianceID;
		public int					mEmpireCode;
		public int					mX1, mY1, mX2, mY2;
		public int					mMyMarchLocE, mMyMarchLocX, mMyMarchLocY;	// E: its empire
		public long					mMyMarchStartTime;
		public long					mMyMarchFinishTime;
		public long					mMyMarchNumTroops;
		public bool					isHideScout;
		public string				toTileOwnerName;
		public JSONObject2			mBattleResult;		// battle.finish3 data while the battle monitor watches
		public Common.TILE_TYPE		mTileType;			// the kind of tile it goes to
		public int					mShogunCode;		// its commander
		public string				mName;				// its kingdom's name
		public float				mSpeed;				// resources gathered per hour
		public JSONObject2			mTroops;			// [[unit code, count], ...]
		public string				mALName;			// its alliance's tag
	}

	/// <summary>
	/// A job of the kingdom (a building upgrade, a troop training, a research, ...). The row the
	/// server sends is [workerCode, jobCode, subCode, value, finishTimeStamp, totalTime]; times are
	/// server seconds, totalTime is the job's whole duration.
	/// </summary>
	public class JobInfo
	{
		public int		workerCode;
		public int		jobCode;
		public int		subCode;
		public long		value;
		public long		finishTimeStamp;
		public long		totalTime;
		public long		supportID;	// the alliance help asked for it (0: none)
	}
}
