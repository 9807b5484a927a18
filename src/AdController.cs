/*
 * Fetches ad settings from the game server, builds an ordered list of ad platforms from the reply
 * and plays interstitials after launch or on entering the lobby scene, as the flags ask. Init
 * creates the persistent object, Awake publishes it as instance, Start sends the request and
 * OnGetAdSettings fills the flags and the platform list. ShowAds starts a coroutine that walks the
 * platforms in order until one reports a shown ad. While that run lasts, ad_showed keeps a second
 * run from starting.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class AdController : MonoBehaviour
{
    public static AdController instance = null;

    public bool ad_show_after_launch = false;
    public bool ad_show_in_lobby = false;
    public bool ad_show_before_exit = false;
    private bool ad_showed=false;

    public string ad_fb_placement_id = string.Empty;

    

    public List<IAdsPlatform> ad_platforms = new List<IAdsPlatform>();


    public static void Init()
    {
        GameObject singleton = new GameObject("AdController",typeof(AdController));
        
        // DontDestroyOnLoad keeps the controller and its platform list alive across scene loads,
        // which OnLevelWasLoaded depends on.
        DontDestroyOnLoad(singleton);
    }

    private void Awake()
    {
        instance = this;
    }

    public void Start()
    {
        GameServer.current.Request("ad/get_settings", "POST", GetPlayerSettings(), OnGetAdSettings);
    }

    private Dictionary<string, object> GetPlayerSettings()
    {
        Dictionary<string, object> d = new Dictionary<string, object>();
        // The language is sent as the numeric value of Unity's SystemLanguage enum, not as its
        // name.
        d.Add("lang", ((int) Application.systemLanguage).ToString());
        d.Add("os", "Android");
        return d;
    }


    public void OnGetAdSettings(RequestData req)
    {
        // On failure every flag stays false and the platform list stays empty.
        if (req.isSuccess == false)
        {
            return;
        }

        JSON json = req.Result;
        ad_show_after_launch= json.ToBoolean("ad_show_after_launch");
        ad_show_in_lobby = json.ToBoolean("ad_show_in_lobby");
        ad_show_before_exit = json.ToBoolean("ad_show_before_exit");

        ad_fb_placement_id = json.ToString("ad_facebook_placement_id");

        // Platforms are tried in the order the server lists them; unknown names are skipped and a
        // repeated name adds a second instance.
        string[] _array = json.ToArray<string>("ad_platforms");
        foreach (string str in _array)
        {
            switch (str)
            {
                case "facebook":
                    {
                        ad_platforms.Add(new AdsFacebook {ad_facebook_placement_id = ad_fb_placement_id});
                        break;
                    }
                case "artibus":
                    {
                        ad_platforms.Add(new AdsArtibus());
                        break;
                    }
            }
        }

        // The after-launch run starts as soon as the settings arrive.
        if (ad_show_after_launch)
        {
            ShowAds();
        }
    }

    private void OnLevelWasLoaded(int level)
    {
        if (Application.loadedLevelName == "1Lobby")
        {
            // The after-launch flag is cleared after its lobby run, so later lobby visits fall
            // through to ad_show_in_lobby.
            if (ad_show_after_launch)
            {
                ShowAds();
                ad_show_after_launch = false;
            }
            else if (ad_show_in_lobby)
            {
                ShowAds();
            }
        }
    }

    private void ShowAds()
    {
        // One run at a time.
        if (ad_showed)
        {
            return;
        }
        StartCoroutine(ShowAdsList());
    }

    private IEnumerator ShowAdsList()
    {
        ad_showed = true;
        // Each platform is tried in turn: its ad is requested, StillShow is polled every 0.2 s
        // until it ends or fails, and the loop stops at the first platform whose WasShow is true;
        // otherwise the next one is tried.
        foreach (var current_platform in ad_platforms)
        {
            current_platform.ShowInterstitial();

            if (Game.debug)
            {
                Debug.LogWarning("ADS Show  -> " + current_platform.GetType().ToString());
            }

            while (current_platform.StillShow())
            {
                yield return new WaitForSeconds(0.2f);
            }
            if (current_platform.WasShow())
            {
                break;
            }
            if (Game.debug)
            {
                Debug.LogWarning("ADS Closed  -> " + current_platform.GetType().ToString());
            }
        }
        // Cleared only after the loop ends, so adIsShowed reports true for the whole run, waits
        // included.
        ad_showed = false;
        yield return 0;
    }

    public bool adIsShowed()
    {
        return ad_showed;
    }
}
