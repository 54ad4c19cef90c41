// Stand-in of the DOTween plug-in: sequences of intervals and callbacks, advanced each frame by one
// updater component that DOTween makes when first used.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback();

	public static class DOTween
	{
		private class Updater : MonoBehaviour
		{
			internal readonly List<DG.Tweening.Sequence> sequences = new List<DG.Tweening.Sequence>();

			void Update()
			{
				foreach (var sequence in sequences.ToArray())
					if (sequence.Advance(Time.deltaTime))
						sequences.Remove(sequence);
			}
		}

		private static Updater updater;

		public static DG.Tweening.Sequence Sequence()
		{
			if (updater == null)
			{
				updater = new GameObject("[DOTween]").AddComponent<Updater>();
				Object.DontDestroyOnLoad(updater.gameObject);
			}
			var sequence = new DG.Tweening.Sequence();
			updater.sequences.Add(sequence);
			return sequence;
		}
	}

	public sealed class Sequence
	{
		private readonly List<KeyValuePair<float, TweenCallback>> callbacks = new List<KeyValuePair<float, TweenCallback>>();
		private float duration;
		private float elapsed;

		internal Sequence()
		{
		}

		public Sequence AppendInterval(float interval)
		{
			duration += interval;
			return this;
		}

		public Sequence AppendCallback(TweenCallback callback)
		{
			callbacks.Add(new KeyValuePair<float, TweenCallback>(duration, callback));
			return this;
		}

		/// <summary>
		/// Runs the callbacks that are due; true once the sequence is complete.
		/// </summary>
		internal bool Advance(float deltaTime)
		{
			elapsed += deltaTime;
			while (callbacks.Count > 0 && callbacks[0].Key <= elapsed)
			{
				var callback = callbacks[0].Value;
				callbacks.RemoveAt(0);
				callback();
			}
			return elapsed >= duration && callbacks.Count == 0;
		}
	}
}
