/*
 * Starts OneSignal push handling in PostInitialize with HandleNotification as the callback. A
 * notification with isActive true becomes a fullscreen info popup whose title comes from the title
 * entry of additionalData, falling back to the product name, and whose text is the message; every
 * extra entry is logged first. With isActive false the handler does nothing.
 */
using Braravex.SUG.UI;
using System.Collections.Generic;
using Braravex.SOLBEVAN;

namespace Braravex.SUG
{
    public class NotificationSystem : ISystem
    {
        private const string KEY_TITLE = "title";

        public NotificationSystem() 
        {
        }

        #region ISystem impl

        public void Tick()
        {
        }

        public void PostInitialize()
        {
            OneSignal.Init("ONESIGNAL_APP_ID_PLACEHOLDER", "GOOGLE_PROJECT_NUMBER_PLACEHOLDER", HandleNotification);
        }

        public void Reset()
        {
        }
        #endregion

        private void HandleNotification(string message, Dictionary<string, object> additionalData, bool isActive)
        {
            if (isActive)
            {
                var title = UnityEngine.Application.productName;
                if (additionalData != null && additionalData.ContainsKey(KEY_TITLE))
                {
                    title = additionalData[KEY_TITLE].ToString();
                }

                if (additionalData != null && additionalData.Count > 0)
                {
                    foreach (var key in additionalData.Keys)
                    {
                        UnityEngine.Debug.Log("KEY : " + key + " - " + additionalData[key]);
                    }
                }
                else
                {
                    UnityEngine.Debug.Log("NO ADDITIONAL DATA");
                }

                // Built as an INFO popup with the OK button text and an image name;
                // InfoPanelDisplaySystem decides through TryShowInfoFullscreen whether it is
                // shown.
                var popupData = new BaseInfoFullscreenPopupData(4000, EventType.INFO, title, message, SOLBEVANLoc._BTN_OK, "Power-Up_900x900", null);
                Main.GetSystem<InfoPanelDisplaySystem>().TryShowInfoFullscreen(popupData);
            }
        }

    }
}
