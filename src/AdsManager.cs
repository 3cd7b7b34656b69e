/*
 * Decides when to show full-screen AdMob interstitials and keeps one loaded. Start reads the
 * premium flag from the Preferences on the same GameObject and makes the first DisplayInterstitial
 * call. Later calls come from the player-death event. Each call counts gameplay events, and an ad
 * is shown only once that count has reached frequency and no cooldown is running. After a show,
 * Invoke timers first display the ad and then, after the cooldown, clear it and preload the next
 * one through RequestInterstitial.
 */
using System.Collections;
using UnityEngine;
using Prime31;

public class AdsManager : MonoBehaviour
{
    /// <summary>
    /// Current hidden state of the banner; ToggleBannerVisibility flips it and passes the new value
    /// on.
    /// </summary>
    private bool _isBannerHidden;
    /// <summary>
    /// Number of DisplayInterstitial calls skipped since the last shown ad; it is reset to 0 when a
    /// show is scheduled.
    /// </summary>
    private int GameplayEventsCount;
    public int frequency;
    public int cooldown = 10; //cooldown in seconds
    private string iosBanner;
    private string andBanner;
    private string iosInterstitial;
    private string andInterstitial;
    private bool isPremiumUser;
    private Preferences prefs;
    /// <summary>
    /// While false, an ad is already scheduled or just shown, so DisplayInterstitial will not
    /// schedule another until ResetCooldownInterstitial sets it back.
    /// </summary>
    private bool CooldownInterstitial = true;
    #region events

    void Start()
    {	     
        iosBanner = "YOUR_ADMOB_BANNER_UNIT_ID";
        andBanner = "YOUR_ADMOB_BANNER_UNIT_ID";
        iosInterstitial = "YOUR_ADMOB_INTERSTITIAL_UNIT_ID";
        andInterstitial = "YOUR_ADMOB_INTERSTITIAL_UNIT_ID";
		prefs=GetComponent<Preferences>();
		// Premium users never reach the counting or showing logic in DisplayInterstitial.
		IsPremiumUser(prefs.IsPremiumUser());
        DisplayInterstitial();
    }

    public void IsPremiumUser(bool b)
    {
        isPremiumUser = b;
    }
	   

    /// <summary>
    /// Every handler added here is removed in OnDisable, so a disabled manager does not react to ad
    /// or death events.
    /// </summary>
    void OnEnable()
    {
        AdMob.receivedAdEvent += receivedAdEvent;
        AdMob.failedToReceiveAdEvent += failedToReceiveAdEvent;
        AdMob.interstitialReceivedAdEvent += interstitialReceivedAdEvent;
        AdMob.interstitialFailedToReceiveAdEvent += interstitialFailedToReceiveAdEvent;
        CarController.onPlayerDeadListener+=DisplayInterstitial;
    }


    void OnDisable()
    {
        AdMob.receivedAdEvent -= receivedAdEvent;
        AdMob.failedToReceiveAdEvent -= failedToReceiveAdEvent;
        AdMob.interstitialReceivedAdEvent -= interstitialReceivedAdEvent;
        AdMob.interstitialFailedToReceiveAdEvent -= interstitialFailedToReceiveAdEvent;
        CarController.onPlayerDeadListener-=DisplayInterstitial;
    }

    void receivedAdEvent()
    {
        Debug.Log("receivedAdEvent");
    }

    
    void failedToReceiveAdEvent(string error)
    {
        Debug.Log("failedToReceiveAdEvent: " + error);
    }

    void CreateBanner()
    {
        // bottom center
        AdMob.createBanner(iosBanner, andBanner, AdMobBanner.SmartBanner, AdMobLocation.BottomCenter);
    }

    void ToggleBannerVisibility()
    {
        _isBannerHidden = !_isBannerHidden;
        AdMob.hideBanner(_isBannerHidden);
    }

    #region Interstitial

    void interstitialReceivedAdEvent()
    {
        Debug.Log("interstitialReceivedAdEvent");
    }


    void interstitialFailedToReceiveAdEvent(string error)
    {
        Debug.Log("interstitialFailedToReceiveAdEvent: " + error);
    }

    /// <summary>
    /// Polls for a ready interstitial every 5 seconds and asks for one while none is ready.
    /// totalTime reaches the 10 second limit after two passes, so at most two requests are sent, at
    /// 0 s and 5 s. It stops early if an ad becomes ready.
    /// </summary>
    IEnumerator RequestInterstitial()
    {
        float RequestTimeout = 10f;
        float RequestLoopInterval = 5f;
        float totalTime = 0;
        while (totalTime < RequestTimeout)
        {
            bool isReady = AdMob.isInterstitalReady();
            if (isReady)
            {
                break;
            }
            AdMob.requestInterstital(andInterstitial, iosInterstitial);
            totalTime += RequestLoopInterval;
            yield return new WaitForSeconds(RequestLoopInterval);
        }

    }


    /// <summary>
    /// Traced with frequency 2: the first two calls raise the count to 1 and then 2. The third call
    /// finds 2 &lt; 2 false and, if cooldown is over, schedules a show. If the cooldown is still
    /// running, the count stays at frequency, so the first call after it ends shows at once.
    /// </summary>
    public void DisplayInterstitial()
    {
        if (isPremiumUser)
            return;

        // Loading starts before the frequency check so an ad has time to arrive before it is due.
        if (!AdMob.isInterstitalReady())
        {
            StartCoroutine(RequestInterstitial());
        }

        if (GameplayEventsCount < frequency)
        {
            GameplayEventsCount++;
            return;
        }

        if (CooldownInterstitial)
        {
            GameplayEventsCount = 0;
            CooldownInterstitial = false;
            // The ad appears 2 seconds after the triggering event, and the cooldown is timed from
            // the event, not from the show.
            Invoke("ShowInterstitial", 2);
            Invoke("ResetCooldownInterstitial", cooldown);
        }
    }

    void ShowInterstitial()
    {
        AdMob.displayInterstital();
    }

    void ResetCooldownInterstitial()
    {
        CooldownInterstitial = true;
        // Preloads the next ad as soon as showing is allowed again.
        StartCoroutine(RequestInterstitial());
    }
    #endregion
    #endregion

}
