using System;
using AudienceNetwork;
using UnityEngine;

public static class FacebookAdsController
{
	public static event Action OnInterstitialLoaded;
	public static event Action OnInterstitialLoadFailed;
	public static event Action OnInterstitialShow;
	public static event Action OnInterstitialClosed;

	/// <summary>
	/// Loads one interstitial for the placement and shows it once it is loaded.
	/// </summary>
	public static void Init(string placementId)
	{
		InterstitialAd interstitialAd = new InterstitialAd(placementId);
		// The ad's callbacks run on this object, kept across scene loads until the ad is over.
		GameObject handler = new GameObject("FacebookInterstitial");
		UnityEngine.Object.DontDestroyOnLoad(handler);
		interstitialAd.Register(handler);

		interstitialAd.InterstitialAdDidLoad = delegate
		{
			Raise(OnInterstitialLoaded);
			interstitialAd.Show();
		};
		interstitialAd.InterstitialAdDidFailWithError = delegate(string error)
		{
			UnityEngine.Object.Destroy(handler);
			Raise(OnInterstitialLoadFailed);
		};
		interstitialAd.InterstitialAdWillLogImpression = delegate
		{
			Raise(OnInterstitialShow);
		};
		interstitialAd.InterstitialAdDidClose = delegate
		{
			UnityEngine.Object.Destroy(handler);
			Raise(OnInterstitialClosed);
		};

		interstitialAd.LoadAd();
	}

	private static void Raise(Action action)
	{
		if (action != null)
		{
			action();
		}
	}
}
