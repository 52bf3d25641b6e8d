using System;
using Boomlagoon.JSON;

/// <summary>
/// A mail row read as a normal (player) mail. Row: [0] mail id, [1] subject, [2] content,
/// [3] send time (Unix seconds), [4] Common.MAIL_TYPE, [5] body (for a normal mail the attached
/// locations as a flat E,X,Y list, or null), [6] Common.MAIL_SUB_TYPE, [7] Common.MAIL_STATE,
/// [8] subject parameters, [9] content parameters (or location), [10] sender uid,
/// [11] sender name, [12] receiver uid, [13] modules [[Common.MAIL_MOD, ...], ...] (optional).
/// </summary>
public class MailData
{
	JSONArray mRow;

	public MailData(JSONArray mailRow)
	{
		mRow = mailRow;
	}

	public bool IsMailTypeSent { get { return mRow[4].Int == (int)Common.MAIL_TYPE.SENT; } }
	public string Subject { get { return mRow[1].Str; } }
	public string Content { get { return mRow[2].Str; } }
	public JSONArray AdditionalInfo { get { return mRow[5].Array; } }
	public long FromUID { get { return mRow[10].Long; } }
	public string FromName { get { return mRow[11].Str; } }
	public long ToUID { get { return mRow[12].Long; } }

	/// <summary>
	/// The send time as local wall-clock time, as the report panels show it.
	/// </summary>
	public string timeStr
	{
		get { return DateTimeOffset.FromUnixTimeSeconds(mRow[3].Long).LocalDateTime.ToString("yyyy/MM/dd HH:mm:ss"); }
	}
}
