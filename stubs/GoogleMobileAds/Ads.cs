// Stand-in for the Google Mobile Ads plug-in (GoogleMobileAds.Api): no ad server is asked. An ad
// loads at once; showing one writes it to standard error (Host.Tell "ad"), after which it is no
// longer loaded. A banner shows while it is loaded; a destroyed banner is gone.
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public enum AdPosition
    {
        Bottom
    }

    public class CustomNativeTemplateAd
    {
    }

    public class BannerView
    {
        private readonly string m_AdUnitId;
        private bool m_Loaded;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            m_AdUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            m_Loaded = true;
            Host.Tell("ad", "banner " + m_AdUnitId + " shown");
        }

        public void Destroy()
        {
            if (m_Loaded)
            {
                Host.Tell("ad", "banner " + m_AdUnitId + " gone");
            }
            m_Loaded = false;
        }
    }

    public class InterstitialAd
    {
        protected string m_AdUnitId;
        private bool m_Loaded;

        public InterstitialAd(string adUnitId)
        {
            m_AdUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            m_Loaded = true;
            Host.Tell("ad", GetType().Name + " " + m_AdUnitId + " loaded");
        }

        public bool IsLoaded()
        {
            return m_Loaded;
        }

        public void Show()
        {
            if (m_Loaded)
            {
                Host.Tell("ad", GetType().Name + " " + m_AdUnitId + " shown");
            }
            m_Loaded = false;
        }

        public void Destroy()
        {
            m_Loaded = false;
        }
    }

    public class RewardBasedVideoAd : InterstitialAd
    {
        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();

        private RewardBasedVideoAd() : base(null)
        {
        }

        public void LoadAd(AdRequest request, string adUnitId)
        {
            m_AdUnitId = adUnitId;
            LoadAd(request);
        }
    }
}
