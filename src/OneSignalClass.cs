/*
 * Sets up the OneSignal push SDK and stores the device user id in PlayerPrefs once ids are known.
 * Both notification handlers forward the body and additional data through the static OnSetData
 * event. The flag is true when a notification arrives with the app in focus, and false when it is
 * opened while the app was not in focus.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Prime31;

public class OneSignalClass
{
    public OneSignalClass(){
        // OnSetData is static, so each instance adds its own empty handler; this lets the event be
        // raised when it has no other subscriber.
        OnSetData += delegate {};
    }

    public delegate void EventHandler(string message, Dictionary<string, object> additionalData, bool isActive);
    public static event EventHandler OnSetData;

    public void Init()
    {
        // InFocusDisplaying None stops the SDK from showing notifications while the app is open,
        // leaving that to OnSetData listeners. Automatic permission prompting is also switched
        // off.
        OneSignal.StartInit("YOUR_ONESIGNAL_APP_ID", "YOUR_GOOGLE_PROJECT_NUMBER")
                 .HandleNotificationOpened(HandleNotificationOpened)
                 .HandleNotificationReceived(HandleNotificationReceived)
                 .InFocusDisplaying(OneSignal.OSInFocusDisplayOption.None)
                 .Settings(new Dictionary<string, bool>(){{ "kOSSettingsAutoPrompt", false }}).EndInit();

        OneSignal.IdsAvailable(IdsAvailable);
    }

    private static void HandleNotificationOpened(OSNotificationOpenedResult result)
    {
        Debug.Log("HandleNotificationOpened");

        OSNotification notification = result.notification;

        Debug.Log("Invate from " + notification.payload.body + " " + true);
        Debug.Log("Display Type: " + notification.displayType);
        Debug.Log("Action: " + result.action.actionID);
        Debug.Log("Is App In Focus: " + notification.isAppInFocus);

        if (!notification.isAppInFocus)
            OnSetData(notification.payload.body, notification.payload.additionalData, false);
    }

    private static void HandleNotificationReceived(OSNotification notification)
    {
        Debug.Log("HandleNotificationReceived");

        Debug.Log("Invate from " + notification.payload.body + " " + true);
        Debug.Log("Display Type: " + notification.displayType);
        Debug.Log("Is App In Focus: " + notification.isAppInFocus);

        if (notification.isAppInFocus)
            OnSetData(notification.payload.body, notification.payload.additionalData, true);
    }

    /// <summary>
    /// Save persists the id under onesignal_userid across restarts; pushToken is only logged.
    /// </summary>
    private void IdsAvailable(string userID, string pushToken)
    {
        Debug.Log("UserID:" + userID);
        Debug.Log("pushToken:" + pushToken);

        PlayerPrefs.SetString("onesignal_userid", userID);
        PlayerPrefs.Save();
    }
}
