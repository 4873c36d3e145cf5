// Stand-in for the OneSignal push-notification SDK for Unity (global namespace): not the vendor's code; only what
// the game calls. Nothing is pushed unless a test calls the stand-in-only StandInReceive.
using System.Collections.Generic;
using UnityEngine;

public static class OneSignal
{
    public delegate void NotificationReceived(string message, Dictionary<string, object> additionalData, bool isActive);

    private static NotificationReceived notificationReceived;

    public static void Init(string appId, string googleProjectNumber, NotificationReceived inNotificationDelegate = null)
    {
        notificationReceived = inNotificationDelegate;
    }

    /// <summary>Stand-in only: delivers a notification to the handler given to Init, on the frame loop.</summary>
    public static void StandInReceive(string message, Dictionary<string, object> additionalData, bool isActive)
    {
        NotificationReceived handler = notificationReceived;
        if (handler != null)
        {
            EngineStandIn.Post(() => handler(message, additionalData, isActive));
        }
    }
}
