/*
 * Wraps one System.Random as a system with no-op lifecycle methods; the seeded constructor repeats
 * the same sequence for the same seed.
 */
using System;

namespace Braravex.Core
{
	public class RandomSystem : ISystem
	{
		private readonly Random rnd;

		public RandomSystem()
		{
			rnd = new Random();
		}

		public RandomSystem(int seed)
		{
			rnd = new Random(seed);
		}

		public Random Random
		{
			get
			{
				return rnd;
			}
		}

		public void Tick()
		{}
		
		public void PostInitialize()
		{}
		
		public void Reset()
		{}
	}
}
