/*
 * Tracks whether a loading overlay is requested and raises show and hide intents for a view to act
 * on; it draws nothing itself.
 */
using System;
using Braravex.Extensions;
using Braravex.Unity.Engine.Localization;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

namespace Braravex.SUG.UI {
	public class LoadingOverlayDisplaySystem : ISystem {
		public event Action<LocalizationKey> OnShowIntent;
		public event Action OnHideIntent;

		bool isOpen = false;
		float LastPopupRequestTime;

		public LoadingOverlayDisplaySystem() { }

		public void Tick()
		{ 
			if (isOpen) {
				float timeElapsedSinceLastPopupRequest = Time.realtimeSinceStartup - LastPopupRequestTime;
				// Auto-hide: an overlay left open longer than 30 s of real time since the latest
				// Show is closed; each Show restarts that count.
				if (timeElapsedSinceLastPopupRequest > 30f) {
					Hide();
				}
			}
		}

		public void PostInitialize() { }

		public void Reset() { }

		public void Show(LocalizationKey displayTextKey = null) 
		{
			Debug.Log("Show@LoadingOverlayDisplaySystem");
			LastPopupRequestTime = Time.realtimeSinceStartup;
			isOpen = true;

			if (OnShowIntent != null) {
				OnShowIntent(displayTextKey);
			}
		}

		public void Hide() {
			isOpen = false;
			if (OnHideIntent != null) { 
				OnHideIntent();
			}
		}
	}
}
