/*
 * Four tests drive the home screen by passing commands to Program.Run after Play.Home or
 * Play.Start wipes PlayerPrefs, then check the lines in Host.Output and the values Helper reads
 * back. The tests share static state, so Play.cs turns off parallel test runs.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class HomeTests
{
    [Fact]
    public void RemoveAdsUnpaidChangesNothingAndPaidStoresItHidesTheBannerAndDisablesTheButton()
    {
        Play.Home();
        Assert.Contains("remove ads enabled", Program.Run("removeads"));
        Assert.Equal(0, Helper.GetRemoveAdsValue());
        // Paying the next purchase turns the second removeads from a no-op into a stored purchase.
        UnityPurchasing.PayNextPurchase();
        Assert.Contains("remove ads disabled", Program.Run("removeads"));
        Assert.Equal(1, Helper.GetRemoveAdsValue());
        Assert.Contains("ad: banner banner-unit gone", Host.Output);
    }

    [Fact]
    public void ShareRateAndHighScoreHandOnToThePlatform()
    {
        Play.Home();
        // The expected store link is built from the running app's identifier.
        string link = "https://play.google.com/store/apps/details?id=" + Application.identifier;
        Program.Run("share");
        // The share line carries the link percent-escaped inside the mailto URL.
        Assert.Contains(Host.Output, line => line.StartsWith("url: mailto:?subject=") && line.Contains(Uri.EscapeDataString(link)));
        Program.Run("rate");
        Assert.Equal("url: " + link, Host.Output.Last(line => line.StartsWith("url:")));
        Program.Run("highscore");
        Assert.Contains("leaderboard: shown", Host.Output);
    }

    [Fact]
    public void TheBannerLoadsUnlessAdsAreRemovedAndAVideoFallsBackToAnInterstitial()
    {
        Play.Home();
        Assert.Contains("ad: banner banner-unit shown", Host.Output);
        Program.Run("video");
        Assert.Contains("ad: RewardBasedVideoAd rewarded-unit shown", Host.Output);
        AdManager.Instanse.ShowAdmobRewardedAd();
        // After one shown video, repeated calls end with an interstitial as the last output line.
        AdManager.Instanse.ShowAdmobRewardedAd();
        Assert.Equal("ad: InterstitialAd interstitial-unit shown", Host.Output.Last());
        Helper.SetRemoveAdsValue(1);
        Program.Open();
        Program.Run("video");
        AdManager.Instanse.ShowInterstitial();
        Assert.DoesNotContain(Host.Output, line => line.StartsWith("ad:") && line.EndsWith("shown"));
    }

    [Fact]
    public void SoundHintsAndLevelsLastFromOneStartToTheNext()
    {
        Play.Start();
        Program.Run("sound");
        Program.Run("hint");
        UnityEngine.Object.FindObjectOfType<LevelController>().OpenNextLevel();
        Program.Run("next");
        // Reopening after the level change shows that the sound toggle was stored.
        Assert.Contains("home  sound off", Program.Open());
        // Comparing the values as one tuple reports all three on a mismatch.
        Assert.Equal((2, 2, 1), (Helper.GetHints(), Helper.GetButtonNumber(), Helper.GetLevelNumber()));
    }
}
