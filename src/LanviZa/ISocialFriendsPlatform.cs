/*
 * Declares what a friends-capable sign-in platform offers. Most calls answer through an
 * ISocialFriendsResult callback, while IsLogin, LocalUser and InstalledFriends answer at once.
 */
using System;
using System.Collections.Generic;

namespace LanviZa
{
	/// <summary>
	/// A sign-in platform with friends, invites and sharing (Facebook).
	/// </summary>
	public interface ISocialFriendsPlatform
	{
		void Init(Action<ISocialFriendsResult> callback);
		void Login(Action<ISocialFriendsResult> callback);
		bool IsLogin { get; }
		User LocalUser { get; }
		List<User> InstalledFriends();
		void AppInvite(List<string> to, Action<ISocialFriendsResult> callback);
		void AppRequest(string message, List<string> to, List<object> filters, Action<ISocialFriendsResult> callback);
		void ShareLink(Uri contentUrl, string contentTitle, string contentDescription, Uri photoURL, Action<ISocialFriendsResult> callback);
	}

	public interface ISocialFriendsResult
	{
		bool Success { get; }
		/// <summary>
		/// Kept apart from Success so that a caller can tell a cancel from a failure.
		/// </summary>
		bool Cancel { get; }
	}
}
