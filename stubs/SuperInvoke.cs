// Stand-in for the SuperInvoke asset (JacobGames): method sequences run after delays in game time, by a hidden runner on the player loop.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace JacobGames.SuperInvoke
{
	public interface IJob
	{
		void Kill();
	}

	public interface ISuperInvokeSequence
	{
		ISuperInvokeSequence AddMethod(Action method, float delay);
		IJob RunRepeat(float delay, float repeatRate, int times);
	}

	public static class SuperInvoke
	{
		public static ISuperInvokeSequence CreateSequence() { return new Sequence(); }

		// Each step waits its delay, then calls its method.
		class Sequence : ISuperInvokeSequence
		{
			readonly List<KeyValuePair<Action, float>> mSteps = new List<KeyValuePair<Action, float>>();

			public ISuperInvokeSequence AddMethod(Action method, float delay)
			{
				mSteps.Add(new KeyValuePair<Action, float>(method, delay));
				return this;
			}

			// After delay, runs the sequence times times, a new run starting repeatRate after the last one ended.
			public IJob RunRepeat(float delay, float repeatRate, int times)
			{
				Job job = new Job { runner = SuperInvokeRunner.Get() };
				job.routine = job.runner.StartCoroutine(Run(delay, repeatRate, times));
				return job;
			}

			IEnumerator Run(float delay, float repeatRate, int times)
			{
				if (delay > 0f) yield return new WaitForSeconds(delay);
				for (int i = 0; i < times; i++)
				{
					if (i > 0 && repeatRate > 0f) yield return new WaitForSeconds(repeatRate);
					foreach (KeyValuePair<Action, float> step in mSteps.ToArray())
					{
						if (step.Value > 0f) yield return new WaitForSeconds(step.Value);
						step.Key();
					}
				}
			}
		}

		class Job : IJob
		{
			internal MonoBehaviour runner;
			internal Coroutine routine;

			public void Kill() { if (runner != null && routine != null) runner.StopCoroutine(routine); routine = null; }
		}
	}

	// The hidden object whose coroutines run the sequences; kept across scene loads.
	internal class SuperInvokeRunner : MonoBehaviour
	{
		static SuperInvokeRunner sInstance;

		internal static SuperInvokeRunner Get()
		{
			if (sInstance == null)
			{
				GameObject go = new GameObject("~SuperInvoke");
				DontDestroyOnLoad(go);
				sInstance = go.AddComponent<SuperInvokeRunner>();
			}
			return sInstance;
		}
	}
}
