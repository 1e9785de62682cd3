// Stand-in for UnityEngine.Mathf and UnityEngine.Random (seeded anew by Host.Reset for
// repeatable runs).
using System;

namespace UnityEngine
{
	public static class Mathf
	{
		public const float PI = (float)Math.PI;
		public const float Rad2Deg = 57.29578f;
		public const float Deg2Rad = 0.017453292f;

		public static bool Approximately(float a, float b)
		{
			return Math.Abs(b - a) < Math.Max(1E-06f * Math.Max(Math.Abs(a), Math.Abs(b)), 1.1920929E-07f * 8);
		}

		public static int Min(int a, int b) { return a < b ? a : b; }
		public static float Min(float a, float b) { return a < b ? a : b; }
		public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
		public static int Clamp(int value, int min, int max) { return value < min ? min : value > max ? max : value; }
		public static float Abs(float f) { return Math.Abs(f); }
		public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
		public static float Sign(float f) { return f >= 0 ? 1 : -1; }
		public static float Atan(float f) { return (float)Math.Atan(f); }
		public static float Sin(float f) { return (float)Math.Sin(f); }
		/// <summary>Rounds half to even, as Unity does.</summary>
		public static int RoundToInt(float f) { return (int)Math.Round(f); }
		public static float Repeat(float t, float length) { return Clamp(t - (float)Math.Floor(t / length) * length, 0, length); }
	}

	public static class Random
	{
		static System.Random random = new System.Random(0);

		internal static void Seed(int seed)
		{
			random = new System.Random(seed);
		}

		/// <summary>A float in [min, max].</summary>
		public static float Range(float min, float max)
		{
			return min + (float)random.NextDouble() * (max - min);
		}

		/// <summary>An int in [min, max); min when max is not above it.</summary>
		public static int Range(int min, int max)
		{
			return max > min ? random.Next(min, max) : min;
		}
	}
}
