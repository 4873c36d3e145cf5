/*
 * Runs an action once CustomTime.Time passes a deadline, optionally repeating; the owner must call
 * Update regularly for anything to fire. Fire while active replaces the pending action.
 */
using System;
using LorriDex.Engine;

namespace Braravex.Utility.EventSystems
{
	public class ActionTimer
	{
		private Action action;
		private float endTime;
		private bool active;
		private float duration;
		private int repeatCount;

		public ActionTimer ()
		{
			active = false;
		}

		public void Fire(Action action, float duration, int repeatCount = 0)
		{
			this.action = action;
			this.endTime = CustomTime.Time + duration;
			this.active = true;
			this.repeatCount = repeatCount;
			this.duration = duration;
		}

		public void Stop()
		{
			active = false;
			endTime = 0;
			action = null;
		}

		public void Update()
		{
			if(!active)
			{
				return;
			}

			if(CustomTime.Time > this.endTime)
			{
				action();

				// repeatCount 0 runs once, and n > 0 runs n+1 times: Fire(a, 2, 1) at time 0 runs
				// at about 2 and 4. A negative count repeats until Stop.
				if(repeatCount == 0)
				{
					Stop();
				}
				else
				{
					// The next deadline counts from now, not from the old deadline, so lateness
					// adds up.
					endTime = CustomTime.Time + duration;

					if(repeatCount > 0)
					{
						repeatCount--;
					}
				}
			}
		}
	}
}
