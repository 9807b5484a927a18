/*
 * Wraps the Facebook ads controller as an IAdsPlatform: ShowInterstitial starts it with the
 * placement id, and its static events set the flags that StillShow and WasShow report.
 */
using UnityEngine;

public class AdsFacebook : IAdsPlatform
{
    private bool isShowed=false;
    private bool wasShowed=false;
    private string m_fb_placement_id = "YOUR_FB_PLACEMENT_ID";

    public string ad_facebook_placement_id
    {
        set {
            // Null or empty values are ignored, leaving the current id in place.
            if (string.IsNullOrEmpty(value) == false)
            {
                m_fb_placement_id = value;
            }
        }
    }

    public AdsFacebook()
    {
        FacebookAdsController.OnInterstitialLoaded += OnInterstitialLoaded;
        FacebookAdsController.OnInterstitialLoadFailed += OnInterstitialLoadFailed;
        FacebookAdsController.OnInterstitialShow += OnInterstitialShow;
        FacebookAdsController.OnInterstitialClosed += OnInterstitialClosed;
    }
    
    public void ShowInterstitial()
    {
        FacebookAdsController.Init(m_fb_placement_id);
        wasShowed = false;
        isShowed = true;
    }

    void OnInterstitialLoaded()
    {
    }

    /// <summary>
    /// A load failure clears isShowed without setting wasShowed, so the controller moves on to the
    /// next platform.
    /// </summary>
    void OnInterstitialLoadFailed()
    {
        isShowed = false;
    }

    void OnInterstitialShow()
    {
        wasShowed = true;
    }

    void OnInterstitialClosed()
    {
        isShowed = false;
    }


    public bool StillShow()
    {
        return isShowed;
    }

    public bool WasShow()
    {
        return wasShowed;
    }
}
