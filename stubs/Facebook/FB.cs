// Stand-in for Facebook.Unity (Facebook SDK for Unity, absent here): init and login succeed for one local user; the
// Graph requests the code makes (/me, /app/scores, posting to /me/scores) are answered from an in-memory store of
// users and scores (friends who play post theirs there); an app request opens a dialog that stays open until the
// user picks the friends to invite or closes it (ChooseRecipients, the stand-in's own entry); app events are recorded.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod
    {
        GET,
        POST
    }

    public interface IResult
    {
        string Error { get; }

        IDictionary<string, object> ResultDictionary { get; }

        string RawResult { get; }
    }

    public interface IGraphResult : IResult
    {
    }

    public interface ILoginResult : IResult
    {
    }

    public interface IAppRequestResult : IResult
    {
    }

    public class AccessToken
    {
        internal AccessToken(string userId, IEnumerable<string> permissions)
        {
            UserId = userId;
            Permissions = permissions.ToList();
        }

        public static AccessToken CurrentAccessToken { get; internal set; }

        public string UserId { get; private set; }

        public IEnumerable<string> Permissions { get; private set; }
    }

    public static class FB
    {
        internal const string LocalUserId = "100000000000001";
        internal const string LocalUserName = "Local Player";

        private class Result : IGraphResult, ILoginResult, IAppRequestResult
        {
            internal Result(IDictionary<string, object> dictionary, string error = null)
            {
                ResultDictionary = dictionary;
                RawResult = JsonConvert.SerializeObject(dictionary);
                Error = error;
            }

            public string Error { get; private set; }

            public IDictionary<string, object> ResultDictionary { get; private set; }

            public string RawResult { get; private set; }
        }

        // The Graph store: the users' names and the score last posted per user id.
        internal static readonly Dictionary<string, string> Users = new Dictionary<string, string>();
        internal static readonly Dictionary<string, long> Scores = new Dictionary<string, long>();
        // The app requests sent: the recipients of each.
        internal static readonly List<string[]> Requests = new List<string[]>();
        private static FacebookDelegate<IAppRequestResult> _requestDialog;
        internal static readonly List<KeyValuePair<string, Dictionary<string, object>>> AppEvents = new List<KeyValuePair<string, Dictionary<string, object>>>();

        static FB()
        {
            Reset();
            PlayerLoop.ResetHooks.Add(Reset);
        }

        // The state at startup: not initialized, nobody logged in, only the local user in the store.
        private static void Reset()
        {
            IsInitialized = false;
            AccessToken.CurrentAccessToken = null;
            Users.Clear();
            Users[LocalUserId] = LocalUserName;
            Scores.Clear();
            Requests.Clear();
            _requestDialog = null;
            AppEvents.Clear();
        }

        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn
        {
            get { return AccessToken.CurrentAccessToken != null; }
        }

        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
        {
            // Every argument but the callback is ignored, and onInitComplete runs before Init
            // returns, whereas the SDK calls it back once its asynchronous initialization has
            // finished.
            IsInitialized = true;
            if (onInitComplete != null)
            {
                onInitComplete();
            }
        }

        public static void ActivateApp()
        {
            AppEvents.Add(new KeyValuePair<string, Dictionary<string, object>>("fb_mobile_activate_app", null));
        }

        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            var recorded = parameters == null ? new Dictionary<string, object>() : new Dictionary<string, object>(parameters);
            if (valueToSum.HasValue)
            {
                recorded["_valueToSum"] = valueToSum.Value;
            }
            AppEvents.Add(new KeyValuePair<string, Dictionary<string, object>>(logEvent, recorded));
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            LogIn(permissions, callback);
        }

        public static void LogInWithPublishPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            LogIn(permissions, callback);
        }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
        {
            // Only the path before any query string is matched, so fields or other parameters in
            // the query change nothing, where the Graph API would apply them.
            var result = Graph(query.Split('?')[0].TrimEnd('/'), method, formData);
            if (callback != null)
            {
                callback(result);
            }
        }

        public static void AppRequest(string message, IEnumerable<object> filters = null, string data = "", string title = "", FacebookDelegate<IAppRequestResult> callback = null)
        {
            // The message, filters, data and title are ignored; only the callback is kept, for
            // ChooseRecipients.
            _requestDialog = callback ?? (r => { });
        }

        // The user's answer to the open request dialog: the friends picked (the request is sent to them), or none
        // (the dialog is closed and the callback told it was cancelled).
        internal static void ChooseRecipients(params string[] friendIds)
        {
            var callback = _requestDialog;
            _requestDialog = null;
            if (friendIds.Length == 0)
            {
                callback(new Result(new Dictionary<string, object> { { "cancelled", true } }));
                return;
            }
            Requests.Add(friendIds);
            callback(new Result(new Dictionary<string, object> { { "request", Requests.Count.ToString() }, { "to", string.Join(",", friendIds) } }));
        }

        private static void LogIn(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            // No login dialog is shown: the asked permissions are granted at once, added to those
            // already held, and the callback runs before the call returns, whereas the SDK lets
            // the user decline or cancel.
            var granted = IsLoggedIn ? AccessToken.CurrentAccessToken.Permissions : Enumerable.Empty<string>();
            AccessToken.CurrentAccessToken = new AccessToken(LocalUserId, granted.Union(permissions ?? Enumerable.Empty<string>()));
            if (callback != null)
            {
                callback(new Result(new Dictionary<string, object>
                {
                    { "user_id", LocalUserId },
                    { "granted_permissions", string.Join(",", AccessToken.CurrentAccessToken.Permissions) }
                }));
            }
        }

        private static Result Graph(string path, HttpMethod method, IDictionary<string, string> formData)
        {
            if (!IsLoggedIn)
            {
                return Error("An active access token must be used to query information about the current user.");
            }

            long score;
            if (method == HttpMethod.GET && path == "/me")
            {
                return new Result(new Dictionary<string, object> { { "name", Users[LocalUserId] }, { "id", LocalUserId } });
            }
            if (method == HttpMethod.GET && path == "/app/scores")
            {
                var data = Scores.OrderByDescending(s => s.Value).Select(s => (object)new Dictionary<string, object>
                {
                    { "score", s.Value },
                    { "user", new Dictionary<string, object> { { "name", Users[s.Key] }, { "id", s.Key } } }
                }).ToList();
                return new Result(new Dictionary<string, object> { { "data", data } });
            }
            if (method == HttpMethod.POST && path == "/me/scores" && formData != null && formData.ContainsKey("score") &&
                long.TryParse(formData["score"], out score))
            {
                Scores[LocalUserId] = score;
                return new Result(new Dictionary<string, object> { { "success", true } });
            }
            return Error("Unsupported request: " + method + " " + path);
        }

        private static Result Error(string message)
        {
            return new Result(new Dictionary<string, object> { { "error", new Dictionary<string, object> { { "message", message } } } }, message);
        }
    }
}
