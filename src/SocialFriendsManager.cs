/*
 * Holds one active social platform client, created by reflection, and forwards each call to it.
 * When no client exists, calls return false or null or do nothing. facebookLogin chains the
 * Facebook init, login and profile steps, then copies the profile picture URL and name into
 * AppController and refreshes the lobby view.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using LanviZa;


public class SocialFriendsManager : SingletonMonoBehaviour<SocialFriendsManager> {
    private ISocialFriendsPlatform m_activeClient = null;

    public SocialFriendsManager() { }

	public void Init(Type type, Action<ISocialFriendsResult> callback)
    {
        // The type must implement ISocialFriendsPlatform and have a public parameterless
        // constructor. The new client replaces any earlier one.
        m_activeClient = ((ISocialFriendsPlatform)Activator.CreateInstance(type));
        m_activeClient.Init(callback);
    }

    public void Login(Action<ISocialFriendsResult> callback)
    {
        if (m_activeClient != null)
        {
            m_activeClient.Login(callback);
        }
    }

    public bool IsLogin
    {
        get
        {
            if (m_activeClient == null)
            {
                return false;
            }
            return m_activeClient.IsLogin;
        }
    }

    public List<User> InstalledFriends()
    {
        if (m_activeClient == null)
        {
            return null;
        }
        return m_activeClient.InstalledFriends();
    }

    public User LocalUser
    {
        get { return (m_activeClient != null) ? m_activeClient.LocalUser : null; }
    }

    public void AppInvite(List<string> to, Action<ISocialFriendsResult> callback)
    {
        if (m_activeClient != null)
        {
            m_activeClient.AppInvite(to, callback);
        }
    }

    public void AppRequest(string message, List<string> to, List<object> filters, Action<ISocialFriendsResult> callback)
    {
        if (m_activeClient != null)
        {
            m_activeClient.AppRequest(message, to, filters, callback);
        }
    }

    public void ShareLink(Uri contentUrl, string contentTitle, string contentDescription, Uri photoURL, Action<ISocialFriendsResult> callback)
    {
        if (m_activeClient != null)
        {
            m_activeClient.ShareLink(contentUrl, contentTitle, contentDescription, photoURL, callback);
        }
    }

    /// <summary>
    /// Compares exact runtime types, so a subclass of the requested type does not match.
    /// </summary>
    public bool IsActiveType(Type type)
    {
        if (m_activeClient == null)
        {
            return false;
        }

        if (m_activeClient.GetType().Equals(type))
        {
            return true;
        }
        return false;
    }


    public void facebookLogin(Action callback)
    {
        CDebug.log("OnFacebookClick");

        // Once a Facebook client exists, clicking either starts a login or, when the user is
        // already logged in, applies the stored profile.
        if (IsActiveType(typeof(LanviZa.SocialFaceBook)))
        {
            if (!IsLogin)
            {
                CDebug.log("OnFacebookClick login");
                Login(FaceBookLoginCallBack);
            }
            else
            {
                setUserImage();
            }
        }
        else
        {
            CDebug.log("OnFacebookClick init");
            Init(typeof(LanviZa.SocialFaceBook), FaceBookInitCallBack);
        }
    }

    /// <summary>
    /// The init result is ignored and only the live login state is checked. On an already logged-in
    /// session, this runs after the profile fetch, so LocalUser is already filled.
    /// </summary>
    private void FaceBookInitCallBack(LanviZa.ISocialFriendsResult result)
    {
        if (!IsLogin)
        {
            CDebug.log("OnFacebookClick login");
            Login(FaceBookLoginCallBack);
        }
        else
        {
            setUserImage();
        }
    }

    private void FaceBookLoginCallBack(LanviZa.ISocialFriendsResult result)
    {
        // A cancelled login is treated as a failure even when it carries no error.
        if (result.Success && !result.Cancel)
        {
            CDebug.log("FaceBook LoginCallback success");
            setUserImage();
        }
        else
        {
            CDebug.log("FaceBook LoginCallback fail");
        }
    }

    private void setUserImage()
    {
        var lUser = SocialFriendsManager.Instance.LocalUser;

        // Null until a profile fetch has succeeded.
        if (lUser == null)
        {
            return;
        }

        AppController.Instance.PFImg = lUser.ImageUrl;

        AppController.Instance.PFName = lUser.Name;

        LobbyRootViewController lvc = ViewControllerManager.Instance.GetLobbyViewController();


        // The lobby view may not exist yet; the values stored in AppController are kept either
        // way.
        if (null != lvc)
        {
            lvc.setUserFB();
        }
    }
}
