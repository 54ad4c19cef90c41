// Stand-in of the ad service: banners and interstitials. A request is filled at once; it prints
// what it shows.
using System;
using System.Collections.Generic;
using UnityEngine;

public class AdManager
{
	private static AdManager instance;
	private readonly HashSet<string> loaded = new HashSet<string>();

	public static AdManager Instance
	{
		get { return instance ?? (instance = new AdManager()); }
	}

	public void LoadAllBanners()
	{
		Debug.Log("[ads] banners loaded");
	}

	public void ShowBanner(string banner)
	{
		Debug.Log("[ads] banner " + banner + " shown");
	}

	public void RequestInterstitial(string interstitial)
	{
		loaded.Add(interstitial);
		Debug.Log("[ads] " + interstitial + " requested");
	}

	public bool InterstitialLoaded(string interstitial)
	{
		return loaded.Contains(interstitial);
	}

	/// <summary>
	/// Uses up the loaded ad; onClosed runs when the player closes it.
	/// </summary>
	public void ShowInterstitial(string interstitial, Action onClosed)
	{
		loaded.Remove(interstitial);
		Debug.Log("[ads] " + interstitial + " shown");
		onClosed();
	}
}
