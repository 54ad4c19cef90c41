// Stand-in of the Facebook SDK for Unity: FB and the result types the game uses. Login succeeds
// unless told to decline; FeedShare answers with a raw result made from what it got.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
	public delegate void InitDelegate();

	public interface IResult
	{
		bool Cancelled { get; }
		string RawResult { get; }
	}

	public interface ILoginResult : IResult
	{
	}

	public interface IShareResult : IResult
	{
	}

	/// <summary>
	/// The session's token; the game reads none of it.
	/// </summary>
	public class AccessToken
	{
	}

	public static class FB
	{
		private class Result : ILoginResult, IShareResult
		{
			public bool Cancelled { get; set; }
			public string RawResult { get; set; }
		}

		/// <summary>
		/// Set by a test: the player cancels the login dialog.
		/// </summary>
		internal static bool Decline;

		public static bool IsInitialized { get; private set; }
		public static bool IsLoggedIn { get; internal set; }

		public static void Init(InitDelegate onInitComplete)
		{
			IsInitialized = true;
			Debug.Log("[facebook] initialized");
			onInitComplete();
		}

		public static void ActivateApp()
		{
			Debug.Log("[facebook] app activated");
		}

		public static void LogInWithPublishPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			IsLoggedIn = !Decline;
			Debug.Log(IsLoggedIn ? "[facebook] logged in with " + string.Join(",", permissions) : "[facebook] login cancelled");
			callback(new Result { Cancelled = Decline, RawResult = string.Empty });
		}

		public static void FeedShare(string toId, Uri link, string linkName, string linkCaption, string linkDescription, Uri picture, string mediaSource, FacebookDelegate<IShareResult> callback)
		{
			callback(new Result { RawResult = string.Format("feed share: link {0}, name \"{1}\", caption \"{2}\", description \"{3}\", picture {4}", link, linkName, linkCaption, linkDescription, picture) });
		}
	}
}
