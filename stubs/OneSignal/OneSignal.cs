// Stand-in for OneSignal's Unity SDK 2.x (global namespace, absent here): init succeeds and the ids become
// available (derived from the app id), the permission prompt (or the auto prompt at init) answers granted, and
// tags and posted notifications are recorded in memory (Tags, Posted); a notification posted to this device's
// player id arrives on the next frame, its data as the additional data, at the received handler.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Keeps OneSignal's init, permission, tag and notification state in static fields that the
/// engine's reset clears; a notification payload here carries only its additional data.
/// </summary>
public class OSNotificationPayload
{
    public Dictionary<string, object> additionalData;
}

public class OSNotification
{
    public OSNotificationPayload payload;
}

public class OSNotificationOpenedResult
{
    public OSNotification notification;
}

public enum OSNotificationPermission
{
    NotDetermined,
    Authorized
}

public class OSPermissionState
{
    public OSNotificationPermission status;
}

public class OSPermissionSubscriptionState
{
    public OSPermissionState permissionStatus;
}

public class OneSignal
{
    public delegate void NotificationReceived(OSNotification notification);

    public delegate void NotificationOpened(OSNotificationOpenedResult result);

    public delegate void IdsAvailableCallback(string playerID, string pushToken);

    public delegate void PromptForPushNotificationsUserResponse(bool accepted);

    public enum LOG_LEVEL
    {
        NONE
    }

    public enum OSInFocusDisplayOption
    {
        Notification
    }

    public class UnityBuilder
    {
        internal string AppId;
        internal bool AutoPrompt = true;

        public UnityBuilder Settings(Dictionary<string, bool> settings)
        {
            bool autoPrompt;
            if (settings.TryGetValue("kOSSettingsAutoPrompt", out autoPrompt))
            {
                AutoPrompt = autoPrompt;
            }
            return this;
        }

        public UnityBuilder HandleNotificationReceived(NotificationReceived handler)
        {
            _received = handler;
            return this;
        }

        /// <summary>
        /// The opened handler is dropped, so this stub never reports an opened notification, unlike
        /// OneSignal, which calls the handler when the user opens one.
        /// </summary>
        public UnityBuilder HandleNotificationOpened(NotificationOpened handler)
        {
            return this;
        }

        public void EndInit()
        {
            var hash = MD5.HashData(Encoding.UTF8.GetBytes(AppId ?? ""));
            _playerId = new Guid(hash).ToString();
            _pushToken = Convert.ToHexString(SHA256.HashData(hash)).ToLowerInvariant();
            if (AutoPrompt)
            {
                _permission = OSNotificationPermission.Authorized;
            }
            if (_idsAvailable != null)
            {
                IdsAvailable(_idsAvailable);
            }
        }
    }

    internal static readonly Dictionary<string, string> Tags = new Dictionary<string, string>();
    internal static readonly List<Dictionary<string, object>> Posted = new List<Dictionary<string, object>>();
    private static string _playerId;
    private static string _pushToken;
    private static IdsAvailableCallback _idsAvailable;
    private static OSNotificationPermission _permission;
    private static NotificationReceived _received;

    static OneSignal()
    {
        PlayerLoop.ResetHooks.Add(() =>
        {
            Tags.Clear();
            Posted.Clear();
            _playerId = _pushToken = null;
            _idsAvailable = null;
            _received = null;
            _permission = OSNotificationPermission.NotDetermined;
        });
    }

    public static OSInFocusDisplayOption inFocusDisplayType;

    public static UnityBuilder StartInit(string appID, string googleProjectNumber = null)
    {
        return new UnityBuilder { AppId = appID };
    }

    /// <summary>
    /// The log levels are ignored here, whereas OneSignal applies them to its logging and alerts.
    /// </summary>
    public static void SetLogLevel(LOG_LEVEL logLevel, LOG_LEVEL visualLevel)
    {
    }

    // Called back once the ids are known: at once after init, else when init ends.
    public static void IdsAvailable(IdsAvailableCallback callback)
    {
        _idsAvailable = callback;
        if (_playerId != null)
        {
            _idsAvailable = null;
            callback(_playerId, _pushToken);
        }
    }

    public static OSPermissionSubscriptionState GetPermissionSubscriptionState()
    {
        return new OSPermissionSubscriptionState { permissionStatus = new OSPermissionState { status = _permission } };
    }

    public static void PromptForPushNotificationsWithUserResponse(PromptForPushNotificationsUserResponse callback)
    {
        _permission = OSNotificationPermission.Authorized;
        callback(true);
    }

    public static void SendTags(Dictionary<string, string> tags)
    {
        foreach (var pair in tags)
        {
            Tags[pair.Key] = pair.Value;
        }
    }

    public static void DeleteTags(IList<string> keys)
    {
        foreach (var key in keys)
        {
            Tags.Remove(key);
        }
    }

    public static void PostNotification(Dictionary<string, object> data)
    {
        Posted.Add(data);
        object to, payload;
        if (_playerId == null || !data.TryGetValue("include_player_ids", out to) || !((IEnumerable<string>)to).Contains(_playerId))
        {
            return;
        }
        data.TryGetValue("data", out payload);
        var json = JsonConvert.SerializeObject(payload ?? new Dictionary<string, object>());
        PlayerLoop.Post(() =>
        {
            if (_received != null)
            {
                _received(new OSNotification { payload = new OSNotificationPayload { additionalData = JsonConvert.DeserializeObject<Dictionary<string, object>>(json) } });
            }
        });
    }

    // Delivered notifications are handed to the app at once and never kept in a tray, so there is nothing to clear.
    public static void ClearOneSignalNotifications()
    {
    }
}
