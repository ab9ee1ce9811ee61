/*
 * Drives a Facebook sign-in through the SocialFriendsManager singleton and, once a user is signed
 * in, copies that user's image URL and name into AppController and refreshes the lobby view. login
 * keeps the caller's callback in a field because the answer may come later, through
 * FaceBookInitCallBack or FaceBookLoginCallBack. If Facebook is not yet the active platform, login
 * initialises it first and then signs in. A non-null callback gets true whenever a user is or
 * becomes signed in, and false only when the login callback reports failure or cancellation.
 */
using System;
using UnityEngine;
using LanviZa;

public class FaceBookLoginChecker
{
	/// <summary>
	/// Kept between login and the asynchronous callbacks. A new login call replaces it, so only the
	/// latest caller is told the result.
	/// </summary>
	private Action<bool> m_callback;
	public FaceBookLoginChecker()
	{

	}

	public bool isLogin()
	{
		// Stays false unless Facebook is the active social platform, so a sign-in on another
		// platform does not count here.
		bool result = false;

		SocialFriendsManager social = SingletonMonoBehaviour<SocialFriendsManager>.Instance;
		if(social.IsActiveType(typeof(SocialFaceBook)))
		{
			result = social.IsLogin;
		}

		return result;
	}

	public void login(Action<bool> callback)
	{
		CDebug.log("OnFacebookClick");
		m_callback = callback;

		SocialFriendsManager social = SingletonMonoBehaviour<SocialFriendsManager>.Instance;
		if(social.IsActiveType(typeof(SocialFaceBook)))
		{
			if(false == social.IsLogin)
			{
				CDebug.log("OnFacebookClick login");
				social.Login(FaceBookLoginCallBack);
			}
			else
			{
				setUserImage();
				if(null != m_callback)
				{
					m_callback(true);
				}
			}
		}
		else
		{
			CDebug.log("OnFacebookClick init");
			// FaceBookInitCallBack carries on from here, so one login call covers both
			// initialisation and sign-in.
			social.Init(typeof(SocialFaceBook), FaceBookInitCallBack);
		}
	}

	private void FaceBookInitCallBack(ISocialFriendsResult result)
	{
		SocialFriendsManager social = SingletonMonoBehaviour<SocialFriendsManager>.Instance;
		// Decides by IsLogin rather than by the init result, so a session that already exists
		// after initialisation skips the login step.
		if(false == social.IsLogin)
		{
			CDebug.log("OnFacebookClick login");
			social.Login(FaceBookLoginCallBack);
		}
		else
		{
			setUserImage();
			if(null != m_callback)
			{
				m_callback(true);
			}
		}
	}

	private void FaceBookLoginCallBack(ISocialFriendsResult result)
	{
		// A cancelled login counts as a failure even when Success is set.
		if(true == result.Success && false == result.Cancel)
		{
			CDebug.log("FaceBook LoginCallback success");
			setUserImage();

			if(null != m_callback)
			{
				m_callback(true);
			}
		}
		else
		{
			CDebug.log("FaceBook LoginCallback fail");
			if(null != m_callback)
			{
				m_callback(false);
			}
		}
	}

	private void setUserImage()
	{
		SocialFriendsManager friendManager = SingletonMonoBehaviour<SocialFriendsManager>.Instance;
		User user = friendManager.LocalUser;
		// With no local user nothing is copied and the lobby is not refreshed, yet the callers
		// still report true.
		if(null == user)
		{
			return;
		}

		AppController appController = SingletonMonoBehaviour<AppController>.Instance;
		appController.PFImg = user.ImageUrl;
		appController.PFName = user.Name;
		ViewControllerManager vcManager = SingletonMonoBehaviour<ViewControllerManager>.Instance;
		LobbyRootViewController viewController = vcManager.GetLobbyViewController();
		// If there is no lobby view controller, only AppController is updated.
		if(null != viewController)
		{
			viewController.setUserFB();
		}
	}
}
