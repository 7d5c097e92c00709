// Stand-in for the OneSignal Unity SDK (class OneSignal and its notification types), as OneSignalClass
// and Lobby use it. The player id is derived from the device id. The push service's part is played by
// the game's stand-in server: after EndInit a background thread fetches this player's notifications
// every second (JSON-RPC "onesignal_poll" with player_id, to GINRUMMY_HOST:GINRUMMY_PORT, default
// 127.0.0.1:3000) and hands each to Deliver as arrived while the app is in focus.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;
using UnityEngine;

public class OneSignal
{
	public enum OSInFocusDisplayOption { None, InAppAlert, Notification }

	public delegate void NotificationReceived(OSNotification notification);
	public delegate void NotificationOpened(OSNotificationOpenedResult result);
	public delegate void IdsAvailableCallback(string playerID, string pushToken);

	public class UnityBuilder
	{
		internal NotificationOpened opened;
		internal NotificationReceived received;
		internal OSInFocusDisplayOption inFocus = OSInFocusDisplayOption.InAppAlert;

		public UnityBuilder HandleNotificationOpened(NotificationOpened handler)
		{
			opened = handler;
			return this;
		}

		public UnityBuilder HandleNotificationReceived(NotificationReceived handler)
		{
			received = handler;
			return this;
		}

		public UnityBuilder InFocusDisplaying(OSInFocusDisplayOption option)
		{
			inFocus = option;
			return this;
		}

		public UnityBuilder Settings(Dictionary<string, bool> settings)
		{
			return this;
		}

		public void EndInit()
		{
			builder = this;
			Debug.Log("[onesignal] initialized");
			lock (pollerLock)
			{
				if (poller == null)
				{
					poller = new Thread(Poll) { IsBackground = true, Name = "OneSignal stand-in" };
					poller.Start();
				}
			}
		}
	}

	private static UnityBuilder builder;
	private static Thread poller;
	private static readonly object pollerLock = new object();

	public static UnityBuilder StartInit(string appID, string googleProjectNumber = null)
	{
		return new UnityBuilder();
	}

	// This device's player id: a UUID made from SystemInfo.deviceUniqueIdentifier, so it stays the
	// same for a profile and differs between two instances.
	internal static string PlayerId
	{
		get
		{
			using (var md5 = MD5.Create())
				return new Guid(md5.ComputeHash(Encoding.UTF8.GetBytes(SystemInfo.deviceUniqueIdentifier))).ToString();
		}
	}

	/// <summary>The id needs no registration here, so the callback runs at once; no push token.</summary>
	public static void IdsAvailable(IdsAvailableCallback callback)
	{
		callback(PlayerId, null);
	}

	private static void Poll()
	{
		while (true)
		{
			Thread.Sleep(1000);
			JToken notifications;
			try
			{
				notifications = StandInServer.Call("onesignal_poll", new JObject { { "player_id", PlayerId } }).Result["notifications"];
			}
			catch (Exception)
			{
				// No server at the moment: try again later.
				continue;
			}
			if (notifications == null)
				continue;
			foreach (JToken n in notifications)
			{
				var data = new Dictionary<string, object>();
				foreach (JProperty p in ((JObject)n["data"]).Properties())
					data[p.Name] = p.Value.ToObject<object>();
				Deliver((string)n["message"], data, false);
			}
		}
	}

	public static void RegisterForPushNotifications()
	{
		Debug.Log("[onesignal] registered for push notifications");
	}

	/// <summary>
	/// Transport entry point: a notification arrives. opened true: the user opened it from the tray
	/// while the app was in the background (the opened handler, isAppInFocus false). opened false: it
	/// arrived while the app was in focus (the received handler, isAppInFocus true). The handler runs
	/// on the engine's loop. Before EndInit the notification is dropped.
	/// </summary>
	public static void Deliver(string message, Dictionary<string, object> additionalData, bool opened)
	{
		Engine.Post(() =>
		{
			UnityBuilder b = builder;
			if (b == null)
			{
				Debug.Log("[onesignal] not initialized, notification dropped: " + message);
				return;
			}
			var notification = new OSNotification
			{
				isAppInFocus = !opened,
				displayType = opened ? OSNotification.DisplayType.Notification : (OSNotification.DisplayType)b.inFocus,
				payload = new OSNotificationPayload
				{
					notificationID = Guid.NewGuid().ToString(),
					body = message,
					additionalData = additionalData ?? new Dictionary<string, object>()
				}
			};
			if (opened)
			{
				if (b.opened != null)
					b.opened(new OSNotificationOpenedResult
					{
						notification = notification,
						action = new OSNotificationAction { type = OSNotificationAction.ActionType.Opened }
					});
			}
			else if (b.received != null)
			{
				b.received(notification);
			}
		});
	}
}

public class OSNotificationPayload
{
	public string notificationID;
	public string body;
	public Dictionary<string, object> additionalData;
}

public class OSNotification
{
	// Same order as OneSignal.OSInFocusDisplayOption.
	public enum DisplayType { None, InAppAlert, Notification }

	public bool isAppInFocus;
	public DisplayType displayType;
	public OSNotificationPayload payload;
}

public class OSNotificationAction
{
	public enum ActionType { Opened, ActionTaken }

	public string actionID;
	public ActionType type;
}

public class OSNotificationOpenedResult
{
	public OSNotificationAction action;
	public OSNotification notification;
}
