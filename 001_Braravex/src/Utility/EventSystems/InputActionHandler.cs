/*
 * Maps keys to actions and, on each Update, runs the action of every key pressed down in that
 * frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Braravex.Utility.EventSystems
{
	public class InputActionHandler
	{
		private Dictionary<KeyCode, Action> actionTriggers;

		public InputActionHandler ()
		{
			this.actionTriggers = new Dictionary<KeyCode, Action>();
		}

		public void Update()
		{
			foreach(var pair in actionTriggers)
			{
				if(Input.GetKeyDown(pair.Key))
				{
					// Actions must not call AddAction, since changing the dictionary during the
					// loop throws InvalidOperationException.
					pair.Value();
				}
			}
		}

		public void AddAction(KeyCode trigger, Action action)
		{
			// Each key holds one action; adding the same key again throws ArgumentException.
			actionTriggers.Add(trigger, action);
		}
	}
}
