/*
 * Keeps one persistent object that loads AdMob banner, interstitial and rewarded video ads from
 * unit ids set in the inspector, and shows them unless Helper.GetRemoveAdsValue() returns 1. Start
 * keeps only the first instance and requests all three ads. After an interstitial or rewarded
 * video is shown, a coroutine waits half a second and requests a replacement. When no rewarded
 * video is loaded, ShowAdmobRewardedAd shows the interstitial instead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GoogleMobileAds;
using GoogleMobileAds.Api;

public class AdManager : MonoBehaviour
{

    /// <summary>
    /// Assigned in Start, so it is null until the first AdManager has started.
    /// </summary>
    public static  AdManager Instanse { 

        get; set;

    }
    #region variables

    private string gameId = "YOUR_GAME_ID";
    [SerializeField]
    private string m_bannerid;
    [SerializeField]
    private string m_interstialid;
    [SerializeField]
    private string m_rewardedid;
    BannerView bannerView;
    InterstitialAd interstitial;
    RewardBasedVideoAd rewardBasedVideo;
    #endregion
    
    private void Start()
    {
        // A later copy destroys its own GameObject and returns before any ad request, so ads are
        // requested only once.
        if (Instanse != null && Instanse != this)
        {
            Destroy(this.gameObject);
            return;
        }
        Instanse = this;
        DontDestroyOnLoad(this.gameObject);


        RequestBanner();
        RequestInterstitial();
        RequestRewardBasedVideo();
    }

    // Admob functions

    private void RequestRewardBasedVideo()
    {
        rewardBasedVideo = RewardBasedVideoAd.Instance;

        string adUnitId = m_rewardedid;
        AdRequest request = new AdRequest.Builder().Build();
        rewardBasedVideo.LoadAd(request, adUnitId);
    }
    private void RequestBanner()
    {
        string adUnitId = m_bannerid ;

       
        bannerView = new BannerView(adUnitId, AdSize.Banner, AdPosition.Bottom);

        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder().Build();


        // The banner view is built either way, but a load request is sent only when the remove-ads
        // value is not 1.
        if (Helper.GetRemoveAdsValue() == 1)
        {
            Debug.Log("Ads Not Showing");
        }
        else
        {

            Debug.Log( " Showing");
            // Load the banner with the request.
            bannerView.LoadAd(request);
        }


    }
    public void HideBanner()
    {
        // RequestBanner runs only from Start, so the banner does not come back after this.
        bannerView.Destroy();

    }
    private void RequestInterstitial()
    {
        string adUnitId = m_interstialid;

        // The one shown before is released before its replacement is made.
        if (interstitial != null)
        {
            interstitial.Destroy();
        }
        interstitial = new InterstitialAd(adUnitId);
        AdRequest request = new AdRequest.Builder().Build();
        interstitial.LoadAd(request);



    }
    public void ShowInterstitial()
    {

        // If the interstitial is still loading, the call does nothing and schedules no reload.
        if (interstitial.IsLoaded())
        {
            if (Helper.GetRemoveAdsValue() == 1)
            {
                Debug.Log("Ads Not Showing");
            }
            else
            {
                Debug.Log("Showing");
                interstitial.Show();
                StartCoroutine(LoadAgainInterstitialAd());
            }
        }
    }
    public void ShowAdmobRewardedAd()
    {
        // The interstitial and rewarded video load even when ads are removed, so these checks gate
        // only showing them.
        if (rewardBasedVideo.IsLoaded())
        {
            if (Helper.GetRemoveAdsValue() == 1)
            {
                Debug.Log(" Video Ads Not Showing");
            }
            else
            {
                Debug.Log(" Video Ad Showing");
                rewardBasedVideo.Show();
                StartCoroutine(LoadAgainRewardedAd());
            }

        } else
        {
            ShowInterstitial();
        }
    }
    #region Coroutines
    IEnumerator LoadAgainInterstitialAd()
    {
        yield return new WaitForSeconds(.5f);
        RequestInterstitial();
    }
    IEnumerator LoadAgainRewardedAd()
    {
        yield return new WaitForSeconds(.5f);
         RequestRewardBasedVideo();
    }
    #endregion
}
