/*
 * Raises OnBack on the frame Escape goes down, which Unity also reports for the Android back
 * button.
 */
using System;
using UnityEngine;

namespace Braravex
{

	public class AndroidButtonEventDispatcher : ISystem
	{		
		public event Action OnBack;

		public void Tick()
		{
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				if (OnBack != null)
				{
					OnBack();
				}
			}
		}

		public void PostInitialize()
		{
		}

		public void Reset()
		{

		}
	}
}
