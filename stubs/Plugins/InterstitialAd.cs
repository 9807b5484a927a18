// Stand-in for the Audience Network SDK's interstitial: no ad network is reachable here, so a load
// fails (no fill) unless a test sets fill. Callbacks come on later frames, one a frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AudienceNetwork
{
	public class InterstitialAd
	{
		class Executor : MonoBehaviour
		{
			public readonly Queue<Action> pending = new Queue<Action>();

			void Update()
			{
				if (pending.Count > 0)
					pending.Dequeue()();
			}
		}

		public static bool fill;

		public Action InterstitialAdDidLoad;
		public Action<string> InterstitialAdDidFailWithError;
		public Action InterstitialAdWillLogImpression;
		public Action InterstitialAdDidClose;

		readonly string placementId;
		Executor executor;

		public InterstitialAd(string placementId) { this.placementId = placementId; }

		public void Register(GameObject gameObject) { executor = gameObject.AddComponent<Executor>(); }

		public void LoadAd()
		{
			Console.WriteLine("Audience Network interstitial " + placementId + ": " + (fill ? "loaded" : "no fill"));
			executor.pending.Enqueue(fill ? InterstitialAdDidLoad : () => InterstitialAdDidFailWithError("No fill"));
		}

		public bool Show()
		{
			executor.pending.Enqueue(InterstitialAdWillLogImpression);
			executor.pending.Enqueue(InterstitialAdDidClose);
			return true;
		}
	}
}
