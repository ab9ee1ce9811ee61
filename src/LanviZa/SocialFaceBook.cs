/*
 * Wraps the Facebook Unity SDK behind ISocialFriendsPlatform. Init or Login stores the caller's
 * callback and then moves the SDK through initialization or a read-permission login. When the user
 * ends up logged in, it requests the Graph "/me" endpoint, and MeCallBack parses that reply into
 * the User exposed as LocalUser. Each branch of the init, login and profile callbacks ends by
 * reporting to the stored callback when one is set. Both Init and Login overwrite that single
 * callback, so only the most recent caller hears the outcome.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using System;



using MiniJSON;



namespace LanviZa
{
    public class SocialFaceBook : ISocialFriendsPlatform
    {
        private User m_localUser;
        /// <summary>
        /// Shared by Init and Login and read by InitCallBack, LoginCallback and MeCallBack; a
        /// second Init or Login before the first finishes replaces the callback that will be told
        /// the result.
        /// </summary>
        private Action<ISocialFriendsResult> m_loginCallBack = null;
        public SocialFaceBook() { }

        public List<User> InstalledFriends()
        {
            return null;
        }

        public User LocalUser
        {
            get { return m_localUser; }
        }

        /// <summary>
        /// When the SDK is already initialized, this skips initialization and goes straight to the
        /// profile request, so the callback reports the outcome of that "/me" call.
        /// </summary>
        public void Init(Action<ISocialFriendsResult> callback)
        {
            m_loginCallBack = callback;

            if (!Facebook.Unity.FB.IsInitialized)
            {
                // The second delegate is the SDK's hide-Unity hook, which lets HideUintyCallBack
                // pause game time while SDK UI covers the game.
                Facebook.Unity.FB.Init(InitCallBack, HideUintyCallBack);
            }
            else
            {
                Facebook.Unity.FB.API("/me", Facebook.Unity.HttpMethod.GET, MeCallBack);
            }
        }

        /// <summary>
        /// Runs once the SDK has initialized; a logged-in session continues to the profile fetch,
        /// otherwise the caller gets SocialFaceBookResult(false), whose Cancel flag is false.
        /// </summary>
        private void InitCallBack()
        {
            string logMessage = string.Format("IsLoggedIn='{0}' IsInitialized='{1}'", Facebook.Unity.FB.IsLoggedIn, Facebook.Unity.FB.IsInitialized);
            LogMessage(logMessage);

            if (Facebook.Unity.FB.IsLoggedIn)
            {
                // FBAppLinkDataCallback has an empty body, so the deferred app-link fetch never
                // affects the result; only the "/me" reply drives the callback.
                Facebook.Unity.FB.Mobile.FetchDeferredAppLinkData(this.FBAppLinkDataCallback);
                Facebook.Unity.FB.API("/me", Facebook.Unity.HttpMethod.GET, MeCallBack);
            }
            else
            {
                if (m_loginCallBack != null)
                {
                    m_loginCallBack(new SocialFaceBookResult(false));
                }
            }
        }

        public void Login(Action<ISocialFriendsResult> callback)
        {
            m_loginCallBack = callback;

            // Only public_profile is requested, and the "/me" call names no fields, so MeCallBack
            // keeps an empty email unless the reply happens to contain one.
            List<string> permissions = new List<string>();
            permissions.Add("public_profile");

            Debug.LogFormat("permissions {0}", permissions.ToString());

            Facebook.Unity.FB.LogInWithReadPermissions(permissions, LoginCallback);
        }

        /// <summary>
        /// An SDK error is checked first. A reply with no error still counts as success only if
        /// FB.IsLoggedIn is true. Otherwise, for example after the user backs out, the SDK result
        /// is wrapped as it is, so the caller can read its Cancel flag.
        /// </summary>
        private void LoginCallback(Facebook.Unity.ILoginResult result)
        {
            if (!string.IsNullOrEmpty(result.Error))
            {
                LogMessage(result.Error);
                if (m_loginCallBack != null)
                {
                    m_loginCallBack(new SocialFaceBookResult(result));
                }
            }
            else
            {
                if (Facebook.Unity.FB.IsLoggedIn)
                {
                    Facebook.Unity.FB.Mobile.FetchDeferredAppLinkData(this.FBAppLinkDataCallback);
                    Facebook.Unity.FB.API("/me", Facebook.Unity.HttpMethod.GET, MeCallBack);
                }
                else
                {
                    if (m_loginCallBack != null)
                    {
                        m_loginCallBack(new SocialFaceBookResult(result));
                    }
                }
            }
        }

        public void FBAppLinkDataCallback(Facebook.Unity.IAppLinkResult result)
        {
            
            
        }

        /// <summary>
        /// Setting timeScale to 0 freezes every deltaTime-driven update while the game is hidden.
        /// Setting it back to 1 restores normal speed and replaces any other scale that was set
        /// before.
        /// </summary>
        private void HideUintyCallBack(bool isGameShown)
        {
            if (!isGameShown)
            {
                Time.timeScale = 0;
            }
            else
            {
                Time.timeScale = 1;
            }
        }

        /// <summary>
        /// Only a reply with no error and a non-empty body replaces m_localUser. Error or empty
        /// replies leave any earlier profile in place, and the wrapped result then reports Success
        /// false.
        /// </summary>
        private void MeCallBack(Facebook.Unity.IResult result)
        {
            if (!string.IsNullOrEmpty(result.Error))
            {
                LogMessage(result.Error);
                if (m_loginCallBack != null)
                {
                    m_loginCallBack(new SocialFaceBookResult(result));
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(result.RawResult))
                {
                    LogMessage("LocalUser " + result.RawResult);

                    string id = string.Empty;
                    string name = string.Empty;
                    string email = string.Empty;

                    // The cast expects the reply's top level to be a JSON object; any of the three
                    // keys that is missing keeps its empty-string default.
                    IDictionary dict = (IDictionary)Json.Deserialize(result.RawResult);

                    if (dict.Contains("id"))
                    {
                        id = (string)dict["id"];
                    }

                    if (dict.Contains("name"))
                    {
                        name = (string)dict["name"];
                    }

                    if (dict.Contains("email"))
                    {
                        email = (string)dict["email"];
                    }

                    m_localUser = new User(
                        "f",
                        id,
                        name,
                        string.Format("http://graph.facebook.com/{0}/picture", id),
                        email);

                    if (m_loginCallBack != null)
                    {
                        m_loginCallBack(new SocialFaceBookResult(result));
                    }
                }
                else
                {
                    LogMessage("empty response");
                    if (m_loginCallBack != null)
                    {
                        m_loginCallBack(new SocialFaceBookResult(result));
                    }
                }
            }
        }

        /// <summary>
        /// Reads the SDK's live login state on each access; nothing is cached here.
        /// </summary>
        public bool IsLogin
        {
            get
            {
                return Facebook.Unity.FB.IsLoggedIn;
            }
        }

        public void AppInvite(List<string> to, Action<ISocialFriendsResult> callback) { }
        public void AppRequest(string message, List<string> to, List<object> filters, Action<ISocialFriendsResult> callback) { }
        public void ShareLink(Uri contentUrl, string contentTitle, string contentDescription, Uri photoURL, Action<ISocialFriendsResult> callback) { }

        /// <summary>
        /// Prefixes every entry with "facebook: " so these lines can be found in the shared debug
        /// log.
        /// </summary>
        public void LogMessage(string log)
        {
            CDebug.logFormat("facebook: {0}", log);
        }
    }
}
