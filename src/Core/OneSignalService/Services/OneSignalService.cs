/*
 * Wraps the OneSignal push SDK behind an injectable service and relays its callbacks as signals.
 * Init configures the SDK once, registers the received, opened and ids callbacks, then replays any
 * tag calls made before it. SendTags and DeleteTags queue themselves until Init has run. Prompt
 * and the permission properties read the SDK's current permission state on each access. Each
 * notification callback dispatches the combined signal with an opened flag and then the matching
 * specific signal.
 */
using System;
using System.Collections.Generic;
using Assets.Core.OneSignalService.Services.Interfaces;
using Assets.Core.OneSignalService.Services.VOs;
using UnityEngine;
using Assets.StrangeIoC.scripts.strange.extensions.injector;
using Assets.StrangeIoC.scripts.strange.extensions.promise.api;
using Assets.StrangeIoC.scripts.strange.extensions.promise.impl;

namespace Assets.Core.OneSignalService.Services
{
    internal class OneSignalService : IOneSignalService
    {
        /* Required */
        [Inject]
        public OneSignalIdsAvailableSignal OneSignalIdsAvailable { get; set; }

        [Inject]
        public OneSignalNotificationSignal OneSignalNotification { get; set; }

        [Inject]
        public OneSignalNotificationReceivedSignal OneSignalNotificationReceived { get; set; }

        [Inject]
        public OneSignalNotificationOpenedSignal OneSignalNotificationOpened { get; set; }

        /* Public */
        public string PlayerId
        {
            get => _id;
            private set => _id = value;
        }

        public string Token
        {
            get => _token;
            private set => _token = value;
        }

        public bool IsPromptable
        {
            // Read live on each access; true while the user has neither granted nor refused
            // permission.
            get => OneSignal.GetPermissionSubscriptionState().permissionStatus.status == OSNotificationPermission.NotDetermined;
        }

        public bool IsAuthorized
        {
            get => OneSignal.GetPermissionSubscriptionState().permissionStatus.status == OSNotificationPermission.Authorized;
        }

        public void Init(string appId, bool autoPrompt = true)
        {
            // Later calls are ignored, including ones with a different appId or autoPrompt.
            if (_inited)
            {
                return;
            }

            // Set before the queue is replayed, so the queued SendTags and DeleteTags calls reach
            // the SDK instead of queuing themselves again.
            _inited = true;

            OneSignal.UnityBuilder builder = OneSignal.StartInit(appId);
            builder.Settings(new Dictionary<string, bool>() {
                { "kOSSettingsAutoPrompt", autoPrompt },
                { "kOSSettingsInAppLaunchURL", true },
            });
            builder.HandleNotificationReceived(OnNotificationReceived);
            builder.HandleNotificationOpened(OnNotificationOpened);
            builder.EndInit();

            OneSignal.inFocusDisplayType = OneSignal.OSInFocusDisplayOption.Notification;
            OneSignal.SetLogLevel(OneSignal.LOG_LEVEL.NONE, OneSignal.LOG_LEVEL.NONE);
            OneSignal.IdsAvailable(OnIdsAvailable);

            // Queued calls run in the order they were made, null entries are skipped, and then the
            // queue is emptied.
            if (_queue.Count > 0)
            {
                for (int i = 0; i < _queue.Count; i++)
                {
                    if (_queue[i] == null)
                    {
                        continue;
                    }

                    _queue[i]();
                }

                _queue.Clear();
            }
        }

        public IPromise<bool> Prompt()
        {
            Promise<bool> promise = new Promise<bool>();

            // When the user has already answered, no prompt is shown and the promise resolves at
            // once with whether access was granted.
            if (IsPromptable)
            {
                OneSignal.PromptForPushNotificationsWithUserResponse(result => {
                    promise.Dispatch(result);
                });
            }
            else
            {
                promise.Dispatch(IsAuthorized);
            }

            return promise;
        }

        public void SendTags(Dictionary<string, string> tags)
        {
            if (!_inited)
            {
                // The delegate keeps a reference to the same dictionary, so it sends whatever the
                // dictionary holds when Init replays it.
                _queue.Add(delegate {
                    SendTags(tags);
                });

                return;
            }

            OneSignal.SendTags(tags);
        }

        public void DeleteTags(List<string> tags)
        {
            if (!_inited)
            {
                _queue.Add(delegate {
                    DeleteTags(tags);
                });

                return;
            }

            OneSignal.DeleteTags(tags);
        }

        /* Private */
        private bool _inited;
        private string _id;
        private string _token;
        /// <summary>
        /// Calls made before Init; entries are added only while _inited is false.
        /// </summary>
        private List<Action> _queue = new List<Action>();

        /// <summary>
        /// Stores the latest ids, so PlayerId and Token stay null until this callback first runs.
        /// </summary>
        private void OnIdsAvailable(string playerId, string pushToken)
        {
            PlayerId = playerId;
            Token = pushToken;

            OneSignalIdsAvailable.Dispatch(new IdsAvailableVO() {
                Id = PlayerId,
                Token = Token
            });
        }

        private void OnNotificationReceived(OSNotification notification)
        {
            // The combined signal fires first, with false here and true for opened notifications
            // below.
            OneSignalNotification.Dispatch(notification, false);
            OneSignalNotificationReceived.Dispatch(notification);
        }

        private void OnNotificationOpened(OSNotificationOpenedResult result)
        {
            OneSignalNotification.Dispatch(result.notification, true);
            OneSignalNotificationOpened.Dispatch(result);
        }
    }
}
