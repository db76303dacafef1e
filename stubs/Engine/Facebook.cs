// Stand-in for the Facebook SDK (a sign-in service that can't be had here) and its example menus'
// base class. No user is logged in: the token refresh answers an error, the app link an empty
// link, and Pay answers unpaid.
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public interface IResult
    {
        string Error { get; }
        string RawResult { get; }
    }
    public interface IAppLinkResult : IResult { string Url { get; } }
    public interface IAccessTokenRefreshResult : IResult { }
    public interface IPayResult : IResult { }

    class Result : IAppLinkResult, IAccessTokenRefreshResult, IPayResult
    {
        public string Error { get; set; }
        public string RawResult { get; set; }
        public string Url { get; set; }
    }

    public static class Constants
    {
        /// <summary>
        /// This is fixed at false on every platform here, whereas the SDK's own property is true on
        /// Android and iOS.
        /// </summary>
        public static bool IsMobile { get { return false; } }
    }

    public static class FB
    {
        public static void GetAppLink(FacebookDelegate<IAppLinkResult> callback)
        {
            callback(new Result { Url = "", RawResult = "{\"url\":\"\"}" });
        }

        public static class Mobile
        {
            public static void RefreshCurrentAccessToken(FacebookDelegate<IAccessTokenRefreshResult> callback)
            {
                callback(new Result { Error = "no user is logged in", RawResult = "" });
            }

            public static void FetchDeferredAppLinkData(FacebookDelegate<IAppLinkResult> callback)
            {
                callback(new Result { Url = "", RawResult = "{\"url\":\"\"}" });
            }
        }

        public static class Canvas
        {
            /// <summary>
            /// Every argument except product and callback is ignored here, and no payment dialog is
            /// opened, unlike the SDK's Canvas.Pay.
            /// </summary>
            public static void Pay(string product, string action, int quantity, int? quantityMin, int? quantityMax,
                string requestId, string pricepointId, string testCurrency, FacebookDelegate<IPayResult> callback)
            {
                callback(new Result { Error = "unpaid: no user is logged in to pay for " + product, RawResult = "" });
            }
        }
    }
}

namespace Facebook.Unity.Example
{
    public abstract class MenuBase : MonoBehaviour
    {
        public string LastResponse = "";

        protected abstract void GetGui();

        void OnGUI() { GetGui(); }

        protected bool Button(string label) { return GUILayout.Button(label); }

        protected void LabelAndTextField(string label, ref string text)
        {
            GUILayout.Label(label);
            text = GUILayout.TextField(text);
        }

        protected void HandleResult(IResult result)
        {
            LastResponse = string.IsNullOrEmpty(result.Error) ? "Success: " + result.RawResult : "Error: " + result.Error;
            Debug.Log(LastResponse);
        }
    }
}
