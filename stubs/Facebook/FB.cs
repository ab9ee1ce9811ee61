// Stands in for the Facebook SDK for Unity (Facebook.Unity): never signed in; login and Graph calls answer with an error.
using System.Collections.Generic;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod { GET }

    public interface IResult
    {
        string Error { get; }
        string RawResult { get; }
        bool Cancelled { get; }
        IDictionary<string, object> ResultDictionary { get; }
    }

    public interface ILoginResult : IResult { }
    public interface IAppLinkResult : IResult { }

    class Result : ILoginResult, IAppLinkResult
    {
        public string Error { get; set; }
        public string RawResult { get; set; } = "";
        public bool Cancelled { get; set; }
        public IDictionary<string, object> ResultDictionary { get; } = new Dictionary<string, object>();
    }

    public static class FB
    {
        const string NotSignedIn = "not signed in";

        public static bool IsInitialized { get; private set; }
        /// <summary>
        /// Always false in this stub, while the SDK reports whether a user is signed in.
        /// </summary>
        public static bool IsLoggedIn => false;

        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
        {
            IsInitialized = true;
            onInitComplete?.Invoke();
        }

        /// <summary>
        /// Answers at once with an error and shows no dialog, while the SDK opens the Facebook
        /// login.
        /// </summary>
        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback) =>
            callback?.Invoke(new Result { Error = NotSignedIn });

        public static void API(string query, HttpMethod method, FacebookDelegate<IResult> callback) =>
            callback?.Invoke(new Result { Error = NotSignedIn });

        public static class Mobile
        {
            public static void FetchDeferredAppLinkData(FacebookDelegate<IAppLinkResult> callback) => callback?.Invoke(new Result());
        }
    }
}
