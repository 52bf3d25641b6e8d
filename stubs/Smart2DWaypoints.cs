// Stand-in for the Smart 2D Waypoints asset (in the game's modified form): a path of waypoints and a mover that walks it once on the player loop.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Plugins.Smart2DWaypoints.Scripts
{
	// The waypoints in walking order; BezierPoints has one entry per waypoint (the curve is not drawn: the mover walks straight lines).
	public class Path : MonoBehaviour
	{
		public List<Transform> Waypoints = new List<Transform>();
		public List<Vector3> BezierPoints = new List<Vector3>();
		public bool bLast3Remove;
	}

	// Walks from the first waypoint to the last at Speed units per second, then raises OneWayFinished (sender: the mover).
	// At each waypoint it waits GetDelayEach() seconds unless DelayEachCheck() is true; it turns to each new leg
	// with SetRotationAngle(degrees), and each frame calls UpdateGhostFrame and UpdateSorting(-y).
	public class WaypointsMover : MonoBehaviour
	{
		public float Speed = 1f;
		public event EventHandler OneWayFinished;
		Path mPath;
		int mNext;
		float mWait;

		public void Go(Path path)
		{
			mPath = path;
			mNext = 0;
			if (path == null || path.Waypoints.Count == 0) return;
			transform.position = path.Waypoints[0].position;
			Arrive();
		}

		protected virtual void UpdateSorting(int sort) { }
		protected virtual float GetDelayEach() { return 0f; }
		protected virtual bool DelayEachCheck() { return true; }
		protected virtual void UpdateGhostFrame() { }
		protected virtual void SetRotationAngle(float angle) { }

		// Reached waypoint mNext: wait if asked, then face the next leg or finish.
		void Arrive()
		{
			mWait = DelayEachCheck() ? 0f : GetDelayEach();
			mNext++;
			if (mNext >= mPath.Waypoints.Count)
			{
				mPath = null;
				if (OneWayFinished != null) OneWayFinished(this, EventArgs.Empty);
				return;
			}
			Vector3 d = mPath.Waypoints[mNext].position - transform.position;
			SetRotationAngle(Mathf.Atan2(d.y, d.x) * Mathf.Rad2Deg);
		}

		void Update()
		{
			if (mPath == null) return;
			UpdateGhostFrame();
			if (mWait > 0f) { mWait -= Time.deltaTime; return; }
			Vector3 target = mPath.Waypoints[mNext].position;
			transform.position = Vector3.MoveTowards(transform.position, target, Speed * Time.deltaTime);
			UpdateSorting(-Mathf.RoundToInt(transform.position.y));
			if (transform.position == target) Arrive();
		}
	}
}
