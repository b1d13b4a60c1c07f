// Stand-in for the Soomla profile SDK (sign-in and sharing to social networks): a login always
// succeeds, and a post or the rating page is a printed line.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Soomla.Profile
{
	public enum Provider { FACEBOOK, TWITTER }

	public enum SocialActionType { UPDATE_STATUS, UPDATE_STORY }

	public class UserProfile
	{
		public Provider Provider;

		public UserProfile(Provider provider) { Provider = provider; }
	}

	public static class ProfileEvents
	{
		public static Action<Provider, string> OnLoginStarted = delegate { };
		public static Action<Provider, string> OnLoginCancelled = delegate { };
		public static Action<Provider, string, string> OnLoginFailed = delegate { };
		public static Action<UserProfile, string> OnLoginFinished = delegate { };
		public static Action<Provider, SocialActionType, string> OnSocialActionStarted = delegate { };
		public static Action<Provider, SocialActionType, string> OnSocialActionFinished = delegate { };
		public static Action<Provider, SocialActionType, string> OnSocialActionCancelled = delegate { };
		public static Action<Provider, SocialActionType, string, string> OnSocialActionFailed = delegate { };
	}

	public static class SoomlaProfile
	{
		static HashSet<Provider> loggedIn = new HashSet<Provider>();

		internal static void Reset() { loggedIn.Clear(); }

		public static void Initialize() { }

		public static bool IsLoggedIn(Provider provider) { return loggedIn.Contains(provider); }

		/// <summary>
		/// Login always succeeds at once, raising started and finished inside the call. The SDK's
		/// login goes through the network's sign-in and can be cancelled or fail.
		/// </summary>
		public static void Login(Provider provider, string payload)
		{
			ProfileEvents.OnLoginStarted(provider, payload);
			loggedIn.Add(provider);
			ProfileEvents.OnLoginFinished(new UserProfile(provider), payload);
		}

		public static void UpdateStatus(Provider provider, string status, string payload)
		{
			Post(provider, SocialActionType.UPDATE_STATUS, status, payload);
		}

		public static void UpdateStory(Provider provider, string message, string name, string caption, string description,
			string link, string picture, string payload)
		{
			// Name, caption, description, link and picture are ignored here. The SDK posts them
			// with the story.
			Post(provider, SocialActionType.UPDATE_STORY, message, payload);
		}

		static void Post(Provider provider, SocialActionType action, string text, string payload)
		{
			ProfileEvents.OnSocialActionStarted(provider, action, payload);
			Host.Print("post " + provider + ": " + text);
			ProfileEvents.OnSocialActionFinished(provider, action, payload);
		}

		public static void OpenAppRatingPage() { Host.Print("rating page"); }
	}
}
