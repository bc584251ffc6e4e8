// Stand-in for the Google Mobile Ads Unity plugin (GoogleMobileAds.Api, 3.x API): no ad network here. It prints what
// it was asked; LoadAd answers "loaded" and Show answers "shown and closed" (a rewarded video also "watched to the end").
// Events are raised on the main thread: the load's answer on the next frame (the network answers after LoadAd returns),
// the others at once.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public enum Gender
	{
		Unknown,
		Male,
		Female
	}

	public class AdRequest
	{
		public Gender? Gender { get; private set; }
		public DateTime? Birthday { get; private set; }
		public Dictionary<string, string> Extras { get; private set; }

		public override string ToString()
		{
			List<string> extras = new List<string>();
			foreach (KeyValuePair<string, string> pair in Extras)
			{
				extras.Add(pair.Key + "=" + pair.Value);
			}
			return "gender=" + Gender + " birthday=" + (Birthday.HasValue ? Birthday.Value.ToString("yyyy-MM-dd") : "") + " extras=" + string.Join(",", extras);
		}

		public class Builder
		{
			private AdRequest request = new AdRequest { Extras = new Dictionary<string, string>() };

			public Builder SetGender(Gender gender)
			{
				request.Gender = gender;
				return this;
			}

			public Builder SetBirthday(DateTime birthday)
			{
				request.Birthday = birthday;
				return this;
			}

			public Builder AddExtra(string key, string value)
			{
				request.Extras[key] = value;
				return this;
			}

			public AdRequest Build()
			{
				return request;
			}
		}
	}

	public class AdFailedToLoadEventArgs : EventArgs { }

	public class Reward : EventArgs { }

#pragma warning disable 0067 // OnAdFailedToLoad and OnAdLeavingApplication are never raised: loading never fails here.
	public class InterstitialAd
	{
		private string adUnitId;
		private bool loaded;

		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdOpening;
		public event EventHandler<EventArgs> OnAdClosed;
		public event EventHandler<EventArgs> OnAdLeavingApplication;

		public InterstitialAd(string adUnitId)
		{
			this.adUnitId = adUnitId;
		}

		/// <summary>
		/// IsLoaded turns true as soon as LoadAd returns, a frame before OnAdLoaded, while the
		/// plugin reports true only once the ad has loaded.
		/// </summary>
		public void LoadAd(AdRequest request)
		{
			Debug.Log("[GoogleMobileAds] interstitial " + adUnitId + " LoadAd " + request);
			loaded = true;
			AdAnswers.NextFrame(() => { if (OnAdLoaded != null) OnAdLoaded(this, EventArgs.Empty); });
		}

		public bool IsLoaded()
		{
			return loaded;
		}

		/// <summary>
		/// Show raises its events whether or not an ad was loaded; the plugin shows nothing when no
		/// ad is loaded.
		/// </summary>
		public void Show()
		{
			Debug.Log("[GoogleMobileAds] interstitial " + adUnitId + " Show: shown and closed");
			loaded = false;
			if (OnAdOpening != null) OnAdOpening(this, EventArgs.Empty);
			if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
		}

		public void Destroy()
		{
			Debug.Log("[GoogleMobileAds] interstitial " + adUnitId + " Destroy");
			loaded = false;
		}
	}

	public class RewardBasedVideoAd
	{
		private static RewardBasedVideoAd instance;
		private string adUnitId;
		private bool loaded;

		public static RewardBasedVideoAd Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new RewardBasedVideoAd();
				}
				return instance;
			}
		}

		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdOpening;
		public event EventHandler<EventArgs> OnAdStarted;
		public event EventHandler<Reward> OnAdRewarded;
		public event EventHandler<EventArgs> OnAdClosed;
		public event EventHandler<EventArgs> OnAdLeavingApplication;

		public void LoadAd(AdRequest request, string adUnitId)
		{
			Debug.Log("[GoogleMobileAds] rewarded video " + adUnitId + " LoadAd " + request);
			this.adUnitId = adUnitId;
			loaded = true;
			AdAnswers.NextFrame(() => { if (OnAdLoaded != null) OnAdLoaded(this, EventArgs.Empty); });
		}

		public bool IsLoaded()
		{
			return loaded;
		}

		public void Show()
		{
			Debug.Log("[GoogleMobileAds] rewarded video " + adUnitId + " Show: watched to the end and closed");
			loaded = false;
			if (OnAdOpening != null) OnAdOpening(this, EventArgs.Empty);
			if (OnAdStarted != null) OnAdStarted(this, EventArgs.Empty);
			// This Reward carries no type or amount, unlike the plugin's, which has Type and
			// Amount.
			if (OnAdRewarded != null) OnAdRewarded(this, new Reward());
			if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
		}
	}
#pragma warning restore 0067

	// Runs the ad network's answers on the next frame.
	class AdAnswers : MonoBehaviour
	{
		static AdAnswers instance;
		readonly List<Action> pending = new List<Action>();

		public static void NextFrame(Action answer)
		{
			if (instance == null)
				instance = new GameObject("GoogleMobileAds").AddComponent<AdAnswers>();
			instance.pending.Add(answer);
		}

		void Update()
		{
			Action[] answers = pending.ToArray();
			pending.Clear();
			foreach (Action answer in answers)
				answer();
		}
	}
}
