/*
 * Adapts the Artibus interstitial calls to IAdsPlatform by turning its static show, close and
 * load-failure events into two flags that the controller polls.
 */
using UnityEngine;

public class AdsArtibus : IAdsPlatform
{
    private bool isShowed=false;
    private bool wasShowed=false;

    public AdsArtibus()
    {
        // These are static events, so every instance reacts to each Artibus interstitial, not only
        // to the one it requested.
        ArtibusInterstitial.onInterstitialClosed += OnCloseInterstitial;
        ArtibusInterstitial.onInterstitialLoadFiled += OnLoadFailedInterstitial;
        ArtibusInterstitial.onInterstitialShow += OnShowInterstitial;
    }

    public void ShowInterstitial()
    {
        if (Game.debug)
        {
            Debug.LogWarning("############# Artibus show");
        }
        // wasShowed is reset before each request so an earlier success cannot end the next run.
        wasShowed = false;
        isShowed = true;
        ArtibusInterstitial.CreateInterstitial();
    }

    public void OnCloseInterstitial()
    {
        if (Game.debug)
        {
            Debug.LogWarning("############# Artibus close");
        }
        isShowed = false;
    }

    public void OnLoadFailedInterstitial()
    {
        if (Game.debug)
        {
            Debug.LogWarning("############# Artibus filed");
        }
        isShowed = false;
    }

    public void OnShowInterstitial()
    {
        if (Game.debug)
        {
            Debug.LogWarning("############# Artibus show");
        }
        wasShowed = true;
    }


    public bool StillShow()
    {
        // In the editor the ad counts as finished and shown at once, so the controller's run stops
        // here without waiting.
        if (Application.isEditor)
            return false;
        return isShowed;
    }

    public bool WasShow()
    {
        if (Application.isEditor)
            return true;
        return wasShowed;
    }
}
