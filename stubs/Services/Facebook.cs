// Stand-in for the Facebook SDK (a sign-in service): Init calls back at once; a login signs in the
// test user whose token FB.TestUserToken names (a setting of the start), and with none set it
// reports a cancelled login; LogOut forgets the token.
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public interface IResult
    {
        string Error { get; }
        bool Cancelled { get; }
    }

    public interface ILoginResult : IResult { AccessToken AccessToken { get; } }
    public interface IAppInviteResult : IResult { }

    internal class Result : ILoginResult, IAppInviteResult
    {
        public string Error { get; set; }
        public bool Cancelled { get; set; }
        public AccessToken AccessToken { get; set; }
    }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; internal set; }
        public string TokenString { get; private set; }
        internal AccessToken(string token) { TokenString = token; }
    }

    public static class FB
    {
        /// <summary>The test user's token a login signs in with; a setting of the start. Null: logins are cancelled.</summary>
        public static string TestUserToken;

        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
        {
            IsInitialized = true;
            onInitComplete?.Invoke();
        }

        public static void ActivateApp() { }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            AccessToken.CurrentAccessToken = string.IsNullOrEmpty(TestUserToken) ? null : new AccessToken(TestUserToken);
            var result = new Result { Cancelled = AccessToken.CurrentAccessToken == null, AccessToken = AccessToken.CurrentAccessToken };
            callback?.Invoke(result);
        }

        public static void LogOut() { AccessToken.CurrentAccessToken = null; }

        public static class Mobile
        {
            public static void AppInvite(Uri appLinkUrl, Uri previewImageUrl = null, FacebookDelegate<IAppInviteResult> callback = null)
            {
                Console.WriteLine("Facebook: app invite " + appLinkUrl);
                callback?.Invoke(new Result { Cancelled = true });
            }
        }
    }
}
