/*
 * Keeps one persistent Facebook SDK component alive across scenes and initialises the SDK at
 * startup and on resume. It offers a login-then-share flow for posting a feed story. Instance
 * finds or creates the object, and Awake destroys any later duplicate.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Facebook.Unity;

public class FacebookManager : MonoBehaviour
{
	private static FacebookManager instance;
	FacebookManager() {}

	public static FacebookManager Instance
	{
		get
		{
			// Lazy creation covers callers that run before any FacebookManager has woken.
			if (instance == null)
			{
				instance = FindObjectOfType<FacebookManager>();
				if (instance == null)
				{
					var go = new GameObject("FacebookManager");
					instance = go.AddComponent<FacebookManager>();
				}
				DontDestroyOnLoad(instance.gameObject);
			}
			return instance;
		}
	}

	void Awake()
	{
		if (instance == null)
		{
			instance = this;
			DontDestroyOnLoad(this);

			Initialize();
		}
		else if (this != instance)
		{
			Destroy(gameObject);
			return;
		}
	}

	void Initialize()
	{
		Initialize(null);
	}

	/// <summary>
	/// When the SDK is already initialised, onInitialize is not called; only the FB.Init callback
	/// invokes it.
	/// </summary>
	void Initialize(Action onInitialize)
	{
		if (FB.IsInitialized)
		{
			FB.ActivateApp();
		}
		else
		{
			FB.Init(delegate()
			{
				FB.ActivateApp();
				if(onInitialize != null)
					onInitialize();
			});
		}
	}

	public void OnApplicationPause(bool pause)
	{
		// Running Initialize on resume logs an app activation each time the app returns to the
		// foreground.
		if (!pause)
		{
			Initialize();
		}
	}

	public void LoginWithPublishPermissions(Action onLogin)
	{
		if (FB.IsInitialized)
		{
			// Login with publish permissions
			FB.LogInWithPublishPermissions(new List<string>() { "publish_actions" },
				(result) =>
				{
					// onLogin runs for any result not marked as cancelled.
					if (!result.Cancelled)
					{
						onLogin();						
					}
				});
		}
		else
		{
			Initialize(() =>
				FB.LogInWithPublishPermissions(new List<string>() { "publish_actions" },
				(result) =>
				{
					if (!result.Cancelled)
					{
						onLogin();
					}
				}));
		}
	}

	public void Share(string link, string linkName, string linkCaption, string linkDescription, string picture)
	{
		// When not logged in, sharing waits until a publish-permission login finishes; either way
		// the share result is only logged.
		if (FB.IsLoggedIn)
		{
			FB.FeedShare(
				string.Empty,
				new Uri(link),
				linkName,
				linkCaption,
				linkDescription,
				new Uri(picture),
				string.Empty,
				result =>
				{
					Debug.Log(result.RawResult);
				});
		}
		else
		{
			LoginWithPublishPermissions(() =>
				{
					FB.FeedShare(
						string.Empty,
						new Uri(link),
						linkName,
						linkCaption,
						linkDescription,
						new Uri(picture),
						string.Empty,
						result =>
						{
							Debug.Log(result.RawResult);
						});
					}
				);
		}
	}
}
