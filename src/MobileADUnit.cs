/*
 * Loads and shows interstitial and rewarded video ads through the Google Mobile Ads API and
 * reports outcomes through four assignable callbacks. Both ad kinds show themselves as soon as
 * loading completes, and ReadyEvent fires just before Show. A new interstitial is created for each
 * request, and its handlers are detached after a failure or a close. The rewarded video uses one
 * shared instance wired in Start. Whether a reward arrived before close decides between EndEvent
 * and CloseEvent. Requests carry the current player's gender and birthday, so
 * PlayerControl.CurrentControl must be set.
 */
using System;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;

public class MobileADUnit : MonoBehaviour
{
    private InterstitialAd interstitial;
    private RewardBasedVideoAd rewardvideo;

    public Action ReadyEvent;
    public Action EndEvent;
    public Action FailEvent;
    public Action CloseEvent;

    /// <summary>
    /// Cleared on each rewarded show and set by the reward callback; read on close to tell a
    /// rewarded viewing from an early close.
    /// </summary>
    private bool MovieEnding;

    private AdRequest createAdRequest() {
        // Gender 0 maps to Male; any other value maps to Female.
        GoogleMobileAds.Api.Gender CharacterGender = 
            PlayerControl.CurrentControl.PlayerData.Gender == 0 ? GoogleMobileAds.Api.Gender.Male : GoogleMobileAds.Api.Gender.Female;
       // Birth years below 1900 fall back to a fixed default birthday. Otherwise only year, month
       // and day are used, so no time part is passed.
       DateTime CharacterBirth =
            PlayerControl.CurrentControl.PlayerData.Birth.Year < 1900 ?
            new DateTime(1990, 1, 1) :
             new DateTime(PlayerControl.CurrentControl.PlayerData.Birth.Year,
            PlayerControl.CurrentControl.PlayerData.Birth.Month, 
            PlayerControl.CurrentControl.PlayerData.Birth.Day)
            ;

        return new AdRequest.Builder()
               .SetGender(CharacterGender)
               .SetBirthday(CharacterBirth)
               .AddExtra("color_bg", "9B30FF")
               .Build();
    }

    public void RequestInterstitial()
    {
        // A new ad object is built on every request, so the previous one is destroyed first.
        if (interstitial != null) {
            interstitial.Destroy();
        }

        string adUnitId = "ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX"; // PUB ID
        // A non-empty AppSettings.adUnitId replaces the built-in ID.
        if (!String.IsNullOrEmpty(AppSettings.adUnitId))
        {
            adUnitId = AppSettings.adUnitId;
        }

        interstitial = new InterstitialAd(adUnitId);

        interstitial.OnAdLoaded += HandleInterstitialLoaded;
        interstitial.OnAdFailedToLoad += HandleInterstitialFailedToLoad;
        interstitial.OnAdOpening += HandleInterstitialOpened;
        interstitial.OnAdClosed += HandleInterstitialClosed;
        interstitial.OnAdLeavingApplication += HandleInterstitialLeftApplication;

        AdRequest request = createAdRequest();

        // Load the interstitial with the request.
        interstitial.LoadAd(request);
    }

    public void ShowInterstitial()
    {
        // Nothing happens if no ad exists or it has not loaded; ReadyEvent fires only when the ad
        // is about to show.
        if (interstitial != null)
        {
            if (interstitial.IsLoaded())
            {
                if (ReadyEvent != null) {
                    ReadyEvent();
                }

                interstitial.Show();
            }
        }
    }

    private void ClearInterstitial() {
        if (interstitial != null)
        {
            // Clear the interstitial variable.
            interstitial.OnAdLoaded -= HandleInterstitialLoaded;
            interstitial.OnAdFailedToLoad -= HandleInterstitialFailedToLoad;
            interstitial.OnAdOpening -= HandleInterstitialOpened;
            interstitial.OnAdClosed -= HandleInterstitialClosed;
            interstitial.OnAdLeavingApplication -= HandleInterstitialLeftApplication;

            // With handlers detached and the reference dropped, later ShowInterstitial calls do
            // nothing until a new request.
            interstitial = null;
        }
    }
    public void HandleInterstitialLoaded(object sender, EventArgs args)
    {
        // A finished load leads straight to showing; callers never call Show themselves.
        ShowInterstitial();
    }
    public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        // Clearing first lets FailEvent request a new ad without that new ad being cleared right
        // afterwards.
        ClearInterstitial();

        if (FailEvent != null)
        {
            FailEvent();
        }
    }
    public void HandleInterstitialOpened(object sender, EventArgs args)
    {

    }
    public void HandleInterstitialClosed(object sender, EventArgs args)
    {
        // Cleared before EndEvent for the same reason as on failure: a request made from EndEvent
        // keeps its new ad.
        ClearInterstitial();

        if (EndEvent != null)
        {
            EndEvent();
        }
    }
    public void HandleInterstitialLeftApplication(object sender, EventArgs args)
    {

    }

    /////////////////////////
    // RewardBasedVideoAd
    public void Start()
    {
        // RewardBasedVideoAd.Instance is shared, so handlers are attached once here. Start must
        // run before RequestRewardBasedVideo or ShowRewardBasedVideo, which use this field.
        this.rewardvideo = RewardBasedVideoAd.Instance;
        this.rewardvideo.OnAdLoaded += this.HandleRewardBasedVideoLoaded;
        this.rewardvideo.OnAdFailedToLoad +=
            this.HandleRewardBasedVideoFailedToLoad;
        this.rewardvideo.OnAdOpening += this.HandleRewardBasedVideoOpened;
        this.rewardvideo.OnAdStarted += this.HandleRewardBasedVideoStarted;
        this.rewardvideo.OnAdRewarded += this.HandleRewardBasedVideoRewarded;
        this.rewardvideo.OnAdClosed += this.HandleRewardBasedVideoClosed;
        this.rewardvideo.OnAdLeavingApplication +=
            this.HandleRewardBasedVideoLeftApplication;
    }

    public void RequestRewardBasedVideo()
    {
        string adUnitId = "ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX"; // PUB ID
        if (!String.IsNullOrEmpty(AppSettings.adVideoId))
        {
            adUnitId = AppSettings.adVideoId;
        }

        AdRequest request = createAdRequest();

        // Load the rewarded video ad with the request.
        this.rewardvideo.LoadAd(request, adUnitId);
    }

    public void ShowRewardBasedVideo()
    {
        if (this.rewardvideo.IsLoaded())
        {
            if (ReadyEvent != null) {
                ReadyEvent();
            }

            this.rewardvideo.Show();
            // Reset for each showing, so only a reward from this viewing sets it back to true
            // before close.
            MovieEnding = false;
        }
    }

    public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
    {
        ShowRewardBasedVideo();
    }

    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        // The shared instance keeps its handlers after a failure, unlike the interstitial path, so
        // nothing is cleared here.
        if (FailEvent != null) {
            FailEvent();
        }
    }

    public void HandleRewardBasedVideoOpened(object sender, EventArgs args)
    {

    }

    public void HandleRewardBasedVideoStarted(object sender, EventArgs args)
    {

    }

    public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        // Example: a video watched to the reward gives MovieEnding true, so EndEvent runs; a video
        // closed early gives false, so CloseEvent runs. If EndEvent is null, a rewarded close also
        // falls through to CloseEvent.
        if (EndEvent != null && MovieEnding) {
            EndEvent();
        }else if (CloseEvent != null)
        {
            CloseEvent();
        }
    }

    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        this.MovieEnding = true;
    }

    public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
    {

    }
}
