// Stand-in for the Artibus ad SDK: no ad network is reachable here, so a request finds no fill
// unless a test sets fill; a filled ad is shown and closed.
using System;

public static class ArtibusInterstitial
{
	public static bool fill;

	public static event Action onInterstitialShow;
	public static event Action onInterstitialClosed;
	public static event Action onInterstitialLoadFiled;

	public static void CreateInterstitial()
	{
		Console.WriteLine("Artibus interstitial: " + (fill ? "shown" : "no fill"));
		if (!fill)
		{
			if (onInterstitialLoadFiled != null)
				onInterstitialLoadFiled();
			return;
		}
		if (onInterstitialShow != null)
			onInterstitialShow();
		if (onInterstitialClosed != null)
			onInterstitialClosed();
	}
}
