// Stand-in for UnityEngine.AnimationCurve and Keyframe: keys added with AddKey(time, value) get
// smooth tangents, Evaluate follows the Hermite curve between keys and holds the end values outside.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Keyframe
	{
		public float time;
		public float value;
		public float inTangent;
		public float outTangent;

		public Keyframe(float time, float value)
		{
			this.time = time;
			this.value = value;
			inTangent = outTangent = 0;
		}
	}

	public class AnimationCurve
	{
		readonly List<Keyframe> _keys = new List<Keyframe>();

		public int length { get { return _keys.Count; } }

		/// <summary>The key's index, or -1 when a key already sits at that time.</summary>
		public int AddKey(float time, float value)
		{
			int i = 0;
			while (i < _keys.Count && _keys[i].time < time) i++;
			if (i < _keys.Count && _keys[i].time == time) return -1;
			_keys.Insert(i, new Keyframe(time, value));
			for (int k = System.Math.Max(i - 1, 0); k <= Mathf.Min(i + 1, _keys.Count - 1); k++) Smooth(k);
			return i;
		}

		/// <summary>The slope through the neighbouring keys (one-sided at the ends).</summary>
		void Smooth(int i)
		{
			Keyframe a = _keys[System.Math.Max(i - 1, 0)];
			Keyframe b = _keys[Mathf.Min(i + 1, _keys.Count - 1)];
			Keyframe key = _keys[i];
			key.inTangent = key.outTangent = b.time > a.time ? (b.value - a.value) / (b.time - a.time) : 0;
			_keys[i] = key;
		}

		public float Evaluate(float time)
		{
			if (_keys.Count == 0) return 0;
			if (time <= _keys[0].time) return _keys[0].value;
			if (time >= _keys[_keys.Count - 1].time) return _keys[_keys.Count - 1].value;
			int lo = 0, hi = _keys.Count - 1;
			while (hi - lo > 1)
			{
				int mid = (lo + hi) / 2;
				if (_keys[mid].time <= time) lo = mid; else hi = mid;
			}
			Keyframe k0 = _keys[lo], k1 = _keys[hi];
			float dt = k1.time - k0.time;
			float t = (time - k0.time) / dt;
			float t2 = t * t, t3 = t2 * t;
			return (2 * t3 - 3 * t2 + 1) * k0.value + (t3 - 2 * t2 + t) * dt * k0.outTangent
				+ (-2 * t3 + 3 * t2) * k1.value + (t3 - t2) * dt * k1.inTangent;
		}
	}
}
