// Stand-in for the Unity engine's Random: a seedable generator on System.Random.
using System;

namespace UnityEngine
{
	public static class Random
	{
		static int nSeed = Environment.TickCount;
		static System.Random rand = new System.Random(nSeed);

		// Setting the seed restarts the sequence, so equal seeds give equal draws.
		public static int seed
		{
			get { return nSeed; }
			set { InitState(value); }
		}
		public static void InitState(int n)
		{
			nSeed = n;
			rand = new System.Random(n);
		}

		// 0..1 inclusive.
		public static float value { get { return (float)(rand.Next(0x1000001) / (double)0x1000000); } }

		// min..max, both inclusive.
		public static float Range(float min, float max) { return min + (max - min) * value; }

		// min..max-1; min when they are equal; from max+1..min when min is the larger.
		public static int Range(int min, int max)
		{
			if (max > min)
				return min + rand.Next(max - min);
			if (max < min)
				return min - rand.Next(min - max);
			return min;
		}

		// A point in the circle of radius 1, uniformly spread.
		public static Vector2 insideUnitCircle
		{
			get
			{
				double a = rand.NextDouble() * Math.PI * 2, r = Math.Sqrt(rand.NextDouble());
				return new Vector2((float)(r * Math.Cos(a)), (float)(r * Math.Sin(a)));
			}
		}
	}
}
