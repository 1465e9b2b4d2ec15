// Stand-in for Facebook.Unity.FB (Facebook SDK): no Facebook. Init succeeds, login signs in a fixed local
// player (LocalUserId, LocalUserName) with no friends, Graph API calls and app requests answer with empty
// results ("/me" answers the local player's id and name), a share reports success, and every callback
// runs at once. LocalUserId, LocalUserName and Clear() are the stand-in's own.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public static class FB
    {
        public const string LocalUserId = "100000000000001";

        public const string LocalUserName = "Local Player";

        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn
        {
            get { return AccessToken.CurrentAccessToken != null; }
        }

        public static string AppId
        {
            get { return "local-app"; }
        }

        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
        {
            IsInitialized = true;
            if (onInitComplete != null)
            {
                onInitComplete();
            }
        }

        public static void ActivateApp()
        {
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            // No login dialog opens, and the permissions are ignored: the fixed local player is
            // signed in at once and the callback runs before this returns, whereas the SDK answers
            // asynchronously after the user's choice.
            AccessToken.CurrentAccessToken = new AccessToken(LocalUserId);
            Debug.Log("FB (stand-in): logged in as " + LocalUserName);
            if (callback != null)
            {
                Dictionary<string, object> result = new Dictionary<string, object>();
                result["user_id"] = LocalUserId;
                callback(new Result(result, false));
            }
        }

        public static void LogOut()
        {
            AccessToken.CurrentAccessToken = null;
        }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
        {
            // No request is sent. Only a logged-in GET of "/me" and a GET ending in "/apprequests"
            // get data; every other query answers an empty dictionary, and formData is ignored.
            Dictionary<string, object> result = new Dictionary<string, object>();
            string path = query ?? string.Empty;
            int queryStart = path.IndexOf('?');
            if (queryStart >= 0)
            {
                path = path.Substring(0, queryStart);
            }

            if (method == HttpMethod.GET && path == "/me" && IsLoggedIn)
            {
                result["id"] = LocalUserId;
                result["name"] = LocalUserName;
            }
            else if (method == HttpMethod.GET && path.EndsWith("/apprequests", StringComparison.Ordinal))
            {
                result["data"] = new List<object>();
            }

            if (callback != null)
            {
                callback(new Result(result, false));
            }
        }

        public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null, IEnumerable<string> excludeIds = null,
            int? maxRecipients = null, string data = "", string title = "", FacebookDelegate<IAppRequestResult> callback = null)
        {
            if (callback != null)
            {
                callback(new Result(new Dictionary<string, object>(), false));
            }
        }

        public static void ShareLink(Uri contentURL = null, string contentTitle = "", string contentDescription = "", Uri photoURL = null,
            FacebookDelegate<IShareResult> callback = null)
        {
            if (callback != null)
            {
                callback(new Result(new Dictionary<string, object>(), false));
            }
        }

        public static void LogPurchase(float logPurchase, string currency = null, Dictionary<string, object> parameters = null)
        {
            Debug.Log("FB (stand-in): purchase " + logPurchase + " " + currency);
        }

        /// <summary>Stand-in only (tests): back to not initialized and not logged in.</summary>
        public static void Clear()
        {
            IsInitialized = false;
            AccessToken.CurrentAccessToken = null;
        }
    }
}
