/*
 * Keeps one current item for each of three display slots: the fullscreen popup, the compact top
 * bar and the extended top bar. It turns show and hide requests into events for whatever UI
 * listens. A show request wins when it is a different item whose priority is not lower than the
 * current one's. A conditional hide only succeeds for the item currently shown, so callers must
 * pass the same instance they showed. The unconditional Hide methods clear a slot and raise its
 * hide event whatever it holds.
 */
using System;
using UnityEngine;

namespace Braravex.SUG
{
	public class InfoPanelDisplaySystem : ISystem
	{
		public event ShowInfoFullscreenIntentHandler OnShowInfoFullscreenIntent;
        public event Action OnHideInfoFullscreenIntent;

		public event Action<InfoTopCompactData> OnShowInfoTopCompactIntent;
		public event Action OnHideInfoTopCompactIntent;

		public event Action<InfoTopExtendedData, Action> OnShowInfoTopExtendedIntent;
		public event Action OnHideInfoTopExtendedIntent;

		private BaseInfoFullscreenPopupData currentFullscreenPopupData;
		private InfoTopCompactData currentTopCompactData;
		private InfoTopExtendedData currentTopExtendedData;

        public void Tick()
        {
            
        }

        public void PostInitialize()
        {
            
        }

        public void Reset()
        {
            
        }

		public bool TryShowInfoFullscreen(BaseInfoFullscreenPopupData data, Action onMainButtonPress = null, Action onOptionalButtonPress = null)
        {
			// Items are compared with ==, so showing the item already in the slot again returns
			// false and raises no event.
			if (currentFullscreenPopupData == data)
            {
                return false;
            }

			// Equal priority replaces: with 1000 current, a request with 1000 is shown, while one
			// with 500 returns false and the current popup stays.
			if (currentFullscreenPopupData != null &&
				currentFullscreenPopupData.Priority > data.Priority) 
			{
				return false;
			}

			currentFullscreenPopupData = data;

			if (OnShowInfoFullscreenIntent != null)
			{
				// The button callbacks are handed straight to listeners and are not stored here.
				OnShowInfoFullscreenIntent(data, onMainButtonPress, onOptionalButtonPress);
			}

			return true;
		}

		public bool TryHideInfoFullscreen(BaseInfoFullscreenPopupData data)
		{
			// Hiding anything other than the current item is refused, so a stale hide cannot close
			// a newer popup.
			if (currentFullscreenPopupData != data)
			{
				return false;
			}

            HideInfoFullscreen();

            Debug.Log("TryHideInfoFullscreen@InfoPanelDisplaySystem:" + data);

			return true;
		}

        public void HideInfoFullscreen()
        {
            Debug.Log("HideInfoFullscreen@InfoPanelDisplaySystem");

            // Cleared before the event so listeners and later show requests already see an empty
            // slot.
            currentFullscreenPopupData = null;

            if (OnHideInfoFullscreenIntent != null)
            {
                OnHideInfoFullscreenIntent();
            }
        }


		public bool TryShowInfoTopCompact(InfoTopCompactData data)
		{
            Debug.Log("TryShowInfoTopCompact@InfoPanelDisplaySystem: data=" + data + ", current=" + currentTopCompactData);

			if (currentTopCompactData == data)
			{
				return false;
			}

			// Same rule as the fullscreen slot: only a strictly higher current priority blocks the
			// new item.
			if (currentTopCompactData != null &&
				currentTopCompactData.Priority > data.Priority)
			{
				return false;
			}

			currentTopCompactData = data;

			if (OnShowInfoTopCompactIntent != null)
			{
				OnShowInfoTopCompactIntent(data);
			}

			return true;
		}

		public bool TryHideInfoTopCompact(InfoTopCompactData data)
		{
            Debug.Log("TryHideInfoTopCompact: data=" + data + ", current=" + currentTopCompactData);

			if (currentTopCompactData != data)
			{
				return false;
			}

			HideInfoTopCompact();

			return true;
		}

		public void HideInfoTopCompact()
		{
			currentTopCompactData = null;

			if (OnHideInfoTopCompactIntent != null)
			{
				OnHideInfoTopCompactIntent();
			}
		}


		/// <summary>
		/// Unlike the compact slot, the extended slot forwards a button callback together with the
		/// data.
		/// </summary>
		public bool TryShowInfoTopExtended(InfoTopExtendedData data, Action onButtonPress)
		{
            if (currentTopExtendedData == data)
            {
                return false;
            }

            if (currentTopExtendedData != null)
            {
                // there's already a widget that is more important to show, don't do anything
                if (currentTopExtendedData.Priority > data.Priority) 
                {
                    return false;
                }
            }

            currentTopExtendedData = data;

			if (OnShowInfoTopExtendedIntent != null)
            {
                OnShowInfoTopExtendedIntent(data, onButtonPress);
            }

			return true;
		}

        public bool TryHideInfoTopExtended(InfoTopExtendedData data)
        {
            Debug.Log("TryHideInfoTopExtended: data=" + data + ", current=" + currentTopExtendedData);

			if (currentTopExtendedData != data)
			{
				return false;
			}

			HideInfoTopExtended();

			return true;
        }

		public void HideInfoTopExtended()
		{
			currentTopExtendedData = null;

			if (OnHideInfoTopExtendedIntent != null)
			{
				OnHideInfoTopExtendedIntent();
			}
		}
	}
}
