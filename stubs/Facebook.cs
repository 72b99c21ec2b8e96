// Stand-in for the Facebook SDK (Facebook.Unity, and Facebook.Unity.Example.MenuBase for the Pay
// sample, with the engine's GUILayout that the sample calls). A sign-in service, not rebuilt: it
// signs in the account named by the setting GAME_FB_ACCOUNT ("id|name|email"), answers Graph "/me"
// with that name and e-mail, and FB.Canvas.Pay reports what it was asked.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result) where T : IResult;
    public enum HttpMethod { GET, POST, DELETE }

    public interface IResult
    {
        string Error { get; }
        IDictionary<string, object> ResultDictionary { get; }
        string RawResult { get; }
    }
    public interface ILoginResult : IResult { AccessToken AccessToken { get; } }
    public interface IGraphResult : IResult { }
    public interface IPayResult : IResult { }

    class Result : ILoginResult, IGraphResult, IPayResult
    {
        public string Error { get; set; }
        public IDictionary<string, object> ResultDictionary { get; set; } = new Dictionary<string, object>();
        public string RawResult { get; set; } = "";
        public AccessToken AccessToken { get; set; }
    }

    public class AccessToken
    {
        public string TokenString { get; internal set; }
        public string UserId { get; internal set; }
        public static AccessToken CurrentAccessToken { get; internal set; }
    }

    public static class FB
    {
        static FB() { Host.Resetting += () => { IsInitialized = false; AccessToken.CurrentAccessToken = null; }; }
        static string[] Account { get { return Settings.Get("GAME_FB_ACCOUNT", "1001|Facebook Player|player@facebook.test").Split('|'); } }
        public static bool IsInitialized { get; private set; }
        /// <summary>The profile name of a Facebook account, as Firebase Auth reads it when the account signs in.</summary>
        internal static string NameOf(string id) { return Account[0] == id ? Account[1] : null; }
        public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

        /// <summary>
        /// Ignores onHide and authResponse and calls onInit at once, while the SDK initializes
        /// asynchronously.
        /// </summary>
        public static void Init(InitDelegate onInit = null, HideUnityDelegate onHide = null, string authResponse = null)
        {
            IsInitialized = true;
            onInit?.Invoke();
        }

        /// <summary>
        /// Shows no login dialog and ignores the permissions: each call succeeds with a token for
        /// the configured account, where the SDK lets the user cancel.
        /// </summary>
        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            AccessToken.CurrentAccessToken = new AccessToken { TokenString = "fb-token-" + Account[0], UserId = Account[0] };
            callback?.Invoke(new Result { AccessToken = AccessToken.CurrentAccessToken });
        }

        public static void LogOut() { AccessToken.CurrentAccessToken = null; }

        /// <summary>
        /// Answers only queries starting with "/me" and ignores method and formData; any other
        /// query reports an error instead of reaching the Graph API.
        /// </summary>
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
        {
            var r = new Result();
            if (!IsLoggedIn) r.Error = "not logged in";
            else if (query.StartsWith("/me"))
            {
                r.ResultDictionary["id"] = Account[0];
                r.ResultDictionary["name"] = Account[1];
                if (Account.Length > 2) r.ResultDictionary["email"] = Account[2];
            }
            else r.Error = "unknown query " + query;
            callback?.Invoke(r);
        }

        public static class Canvas
        {
            /// <summary>
            /// Opens no payment dialog: it prints the request and answers with the product as
            /// RawResult.
            /// </summary>
            public static void Pay(string product, string action = "purchaseitem", int quantity = 1, int? quantityMin = null, int? quantityMax = null,
                string requestId = null, string pricepointId = null, string testCurrency = null, FacebookDelegate<IPayResult> callback = null)
            {
                Host.Print("FB.Canvas.Pay product=" + product + " action=" + action + " quantity=" + quantity);
                callback?.Invoke(new Result { RawResult = product });
            }
        }
    }
}

namespace Facebook.Unity.Example
{
    /// <summary>The SDK samples' menu: an immediate-mode GUI whose fields and buttons the host fills and presses by their labels.</summary>
    public abstract class MenuBase : MonoBehaviour
    {
        public static readonly Dictionary<string, string> Fields = new Dictionary<string, string>();
        public static readonly HashSet<string> Pressed = new HashSet<string>();
        public string LastResponse = "";

        protected abstract void GetGui();

        void OnGUI()
        {
            GetGui();
            Pressed.Clear();
        }

        protected bool Button(string label) { return Pressed.Contains(label); }

        protected void LabelAndTextField(string label, ref string text)
        {
            if (Fields.TryGetValue(label.Trim(), out var v)) text = v;
        }

        protected void HandleResult(IResult result)
        {
            LastResponse = result == null ? "" : result.Error ?? result.RawResult;
        }
    }
}

namespace UnityEngine
{
    public static class GUILayout
    {
        public static void Space(float pixels) { }
    }
}
