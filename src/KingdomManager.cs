using UnityEngine;
using System.Collections.Generic;
using Boomlagoon.JSON;

/// <summary>
/// Keeps the kingdom's running jobs. A job row is [workerCode, jobCode, subCode, value,
/// finishTimeStamp, totalTime] (see CommonData.JobInfo); one job runs per worker code.
/// </summary>
public class KingdomManager : MonoBehaviour
{
	public static KingdomManager sInstance;

	public List<CommonData.JobInfo> mJobList = new List<CommonData.JobInfo>();

	void Awake()
	{
		sInstance = this;
	}

	public void Initialize()
	{
		mJobList.Clear();
	}

	/// <summary>
	/// Replaces the whole list with the rows of the enterKingdom reply.
	/// </summary>
	public void SetJobQueue(JSONArray jobs)
	{
		mJobList.Clear();
		foreach (JSONValue row in jobs)
			mJobList.Add(ToJob(row));
	}

	public void AddJob(JSONObject2 info)
	{
		mJobList.Add(ToJob(info));
	}

	/// <summary>
	/// The job of the same worker takes the new values; a job not in the list is added.
	/// </summary>
	public void UpdateJob(JSONObject2 info)
	{
		CommonData.JobInfo job = ToJob(info);
		int i = mJobList.FindIndex(j => j.workerCode == job.workerCode);
		if (i < 0)
			mJobList.Add(job);
		else
			mJobList[i] = job;
	}

	/// <summary>
	/// The job of the worker, or null when it has none.
	/// </summary>
	public CommonData.JobInfo GetJob(int workerCode)
	{
		return mJobList.Find(j => j.workerCode == workerCode);
	}

	/// <summary>
	/// Alliance help was asked for the job of that worker (addAllianceSupport reply: [1] the
	/// worker code, [2] the help request's id).
	/// </summary>
	public void UpdateJobSupportID(int workerCode, long supportID)
	{
		CommonData.JobInfo job = GetJob(workerCode);
		if (job != null)
			job.supportID = supportID;
	}

	static CommonData.JobInfo ToJob(JSONValue row)
	{
		JSONArray a = row.Array;
		CommonData.JobInfo job = new CommonData.JobInfo();
		job.workerCode		= a[0].Int;
		job.jobCode			= a[1].Int;
		job.subCode			= a[2].Int;
		job.value			= a[3].Long;
		job.finishTimeStamp	= a[4].Long;
		job.totalTime		= a[5].Long;
		return job;
	}
}
