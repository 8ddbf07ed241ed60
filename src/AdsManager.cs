/*
 * Loads and shows banner, interstitial and rewarded ads from Google Mobile Ads and Audience
 * Network. Ad unit IDs, enable flags, the network choice and the interstitial interval all come
 * from a JSON string in Firebase Remote Config. Start registers defaults and begins the fetch,
 * FetchComplete parses the JSON into the fields, and two seconds after Start a banner is
 * requested. Interstitials and rewarded videos are requested on demand and tracked by loaded flags
 * that the network callbacks set. When an Audience Network load fails, the Google Mobile Ads
 * equivalent is requested, and a closed rewarded video tells the scene's SceneController to grant
 * or skip the reward.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;
using GoogleMobileAds.Api;
using AudienceNetwork;
using Firebase.RemoteConfig;
using LitJson;
using Firebase.Analytics;
using Firebase;
using System.Threading.Tasks;

public class AdsManager : MonoBehaviour
{

    //admob
    private GoogleMobileAds.Api.InterstitialAd ad_interstitial;
    private BannerView ad_bannerView;
    private RewardBasedVideoAd ad_rewardBasedVideo;

    //facebook
    private AdView Fbbanner;

    private AudienceNetwork.InterstitialAd fbInterstitialAd;
    /// <summary>
    /// Set true only by the Audience Network load callback, and cleared when a new load starts or
    /// the ad is shown, so ShowInter never shows an interstitial that has not loaded.
    /// </summary>
    public bool fbInterLoaded;
    /// <summary>
    /// Google Mobile Ads counterpart of fbInterLoaded: HandleInterstitialLoaded sets it, and a new
    /// request or a show clears it.
    /// </summary>
    public bool admodInterLoaded;

    private RewardedVideoAd fbrewardedVideoAd;
    public bool fbrewardIsLoaded;

    public bool admobRewardLoaded;
    /// <summary>
    /// True while a rewarded request is in flight. RewairdRequest checks it so repeated calls don't
    /// start overlapping loads, and both rewarded load callbacks clear it.
    /// </summary>
    bool admobRewardLoading;

    string admob_bannerID;
    string admob_interID;
    string admob_rewardID;
    /// <summary>
    /// Minimum gap in milliseconds between interstitials, read from the remote JSON. It stays 0
    /// until that JSON is parsed, so until then any positive gap passes the check in ShowInter.
    /// </summary>
    long   time_show_ads;

    string fb_bannerID;
    string fb_interID;
    string fb_rewardID;
    /// <summary>
    /// Counts Audience Network banner failures and only feeds a log message; being static, it is
    /// shared by every AdsManager instance.
    /// </summary>
    static int ntry = 0;

    string[] testDevicesFB = new string []{"2cf9e1a63bf4786675b7383d9cfc2564", "ea46de0a-1ca8-4a3d-a06d-6ef0649de898"};
    string[] testDevices = new string[]{"0d923fcfc28fd31fa02438dca4bdea48", "e141f52c9393a9e5d7e8a76cacf13b92", "70D5D559F1CDAE4C99820129A7E76842", "001961F46270E5C664865221AAB8D8D8", "E097BE42B92B4D52B05C288F8B6AEFE5", "132862F52B3DDEBC40EE669B4DC11070","23399E4FEE5D3C26362D9EFA87B85E0D"};

    /// <summary>
    /// The three enable flags are compared against the exact string "true", so any other value,
    /// including "True", disables that format. They stay "false" until the remote JSON is loaded.
    /// </summary>
    string enable_banner = "false";
    string enable_inter = "false";
    string enable_reward = "false";
    /// <summary>
    /// Selects the network for banner and interstitial requests: "fb" means Audience Network, and
    /// any other string means Google Mobile Ads.
    /// </summary>
    string adsCat = "fb";
    public bool showBannerAtBottom = false;
    /// <summary>
    /// Set by the rewarded callback and read when the video closes, to decide between granting and
    /// skipping the reward.
    /// </summary>
    bool isRewardWatched = false;
    string json = string.Empty;

    /// <summary>
    /// Defaults are registered before the fetch starts. The fetch completes asynchronously, so the
    /// banner request two seconds later sees remote values only if FetchComplete has run by then;
    /// otherwise enable_banner is still "false" and nothing is requested.
    /// </summary>
    void Start()
    {
      
        admobRewardLoading = false;
        firebaseConfig();
        FetchData();

        StartCoroutine(LoadAllAds(2f));
    }


   

    /// <summary>
    /// Admob Ads
    /// </summary>
    public void BannerRequest()
    {
        if (enable_banner.Equals("true"))
        {
            if (!adsCat.Equals("fb"))
            {
                AdmobRequestBanner();
                print("AdsLog: admob BannerRequest");
            }
            else
            {
                FbBannerRequest();
                print("AdsLog: fb BannerRequest");
            }
        }
    }


    public void InterRequest()
    {
        if (enable_inter.Equals("true"))
        {
            if (!adsCat.Equals("fb")) AdmobRequestInterstitial();
            else FbLoadInterstitial();
         
        }
    }

    public void RewairdRequest()
    {
        print("AdsLog: Load Reward, enable reward =" + enable_reward);
        // Only Google Mobile Ads rewarded videos are requested here, and the loading and loaded
        // checks make a call do nothing while one is pending or ready.
        if (enable_reward.Equals("true") && !admobRewardLoading && !admobRewardLoaded)
        {
            AdmobRequestRewardedVideo();
            admobRewardLoading = true;
        }
    }

    public void ShowInter()
    {
        print("AdsLog: check to show inter");

        // Example: with time_show_ads 300000 and the last show stored at 1000000, a call at
        // 1200000 gives a gap of 200000, which is not greater, so nothing is shown or requested;
        // at 1300001 the check passes. The stored time lives in PlayerPrefs, so the interval holds
        // across sessions.
        long now = GlobalCountDown.currentTimeMillis();
        long lastShown = PlayerPrefsX.GetLong("time_show_ads");
        if (now - lastShown > time_show_ads)
        {
            
            // A loaded Audience Network interstitial is preferred, and Google Mobile Ads is used
            // only when that one is not ready. With neither ready, a new request is made so a
            // later call can show one.
            if (fbInterstitialAd != null && fbInterLoaded)
            {
                FbShowInterstitial();
            }
            else
            {
                if (ad_interstitial != null && admodInterLoaded)
                {
                    AdmobShowInterAds();
                }
                else
                {
                    print("AdsLog: No ads loaded");
                    InterRequest();
                }
            }
        }
    }

    public void ShowReward()
    {
        print("AdsLog: Show Reward");
        // Same preference order as ShowInter but without the time gap: Audience Network first,
        // then Google Mobile Ads, otherwise a new request.
        if (fbrewardIsLoaded)
        {
            FbShowRewardedVideo();
            print("AdsLog: Show Reward fb");
        }
        else
        {
            if (admobRewardLoaded)
            {
                admodShowReward();
             
                print("AdsLog: Show Reward ads");
            }
            else
            {
                print("AdsLog: No rewardLoaded");
                RewairdRequest();
               
            }
        }
    }

    private void AdmobRequestBanner()
    {
        print("AdsLog: Start admob request banner");
        string adUnitId = admob_bannerID;
        // A new BannerView is created on every call, placed at the top or bottom according to
        // showBannerAtBottom.
        if (showBannerAtBottom)
        {
            ad_bannerView = new BannerView(adUnitId, GoogleMobileAds.Api.AdSize.Banner, GoogleMobileAds.Api.AdPosition.Bottom);
        }
        else
        {
            ad_bannerView =
                new BannerView(adUnitId, GoogleMobileAds.Api.AdSize.Banner, GoogleMobileAds.Api.AdPosition.Top); // for banners displayed at the top of the screen.
        }
        // Create an ad request.
        AdRequest.Builder builder = new AdRequest.Builder().AddTestDevice("SIMULATOR");
        foreach(string testdevice in testDevices)
        {
            builder.AddTestDevice(testdevice);
        }

        AdRequest request = builder.Build();
        ad_bannerView.LoadAd(request);
        ad_bannerView.OnAdLoaded += HandleOnAdLoaded;
        ad_bannerView.OnAdFailedToLoad += HandleOnAdFailedToLoad;

    }

    public void HandleOnAdLoaded(object sender, EventArgs args)
    {
        print("AdsLog: Admob banner loaded");
    }

    public void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        if (Fbbanner != null) Fbbanner.Dispose();
        print("AdsLog: Admob banner Failed to load: " + args.Message);

    }

    private void FbBannerRequest()
    {
        // Instantiate the AdView.
        Fbbanner = new AdView(fb_bannerID, AudienceNetwork.AdSize.BANNER_HEIGHT_50);

        foreach (string testdevice in testDevicesFB)
        {
            AdSettings.AddTestDevice(testdevice);
        }

        // Register the AdView's callbacks.
        Fbbanner.Register(this.gameObject);
        // The banner is put on screen only when this load callback fires, at the edge chosen by
        // showBannerAtBottom.
        Fbbanner.AdViewDidLoad = (delegate ()
        {
            print("AdsLog: FB banner loaded");
            if (showBannerAtBottom)
            {
                Fbbanner.Show(AudienceNetwork.AdPosition.BOTTOM);
            }
            else
            {
                Fbbanner.Show(AudienceNetwork.AdPosition.TOP);
            }
        });
        // On failure the Google Mobile Ads banner is requested instead, whatever adsCat says.
        Fbbanner.AdViewDidFailWithError = (delegate (string error) {
            ntry++;
           print("AdsLog: FB banner load error " + ntry);
           AdmobRequestBanner();
        });
        // Initiate a request to load an ad.
        Fbbanner.LoadAd();
    }

    public void FbLoadInterstitial()
    {
        // Each call replaces the previous interstitial object with a fresh one that has its own
        // callbacks.
        fbInterstitialAd = new AudienceNetwork.InterstitialAd(fb_interID);
        fbInterstitialAd.Register(this.gameObject);

        // Set delegates to get notified on changes or when the user interacts with the ad.
        fbInterstitialAd.InterstitialAdDidLoad = (delegate ()
        {
            print("AdsLog: FB Interstitial ad loaded.");
            fbInterLoaded = true;
        });
        // A failed load falls back to a Google Mobile Ads interstitial, which sets
        // admodInterLoaded once it is ready.
        fbInterstitialAd.InterstitialAdDidFailWithError = (delegate (string error)
        {
            print("AdsLog: FB Interstitial failed to load with error: " + error);

            AdmobRequestInterstitial();
        });
        // Once the shown ad logs an impression, the next interstitial is requested through
        // InterRequest, so one can be ready for the following ShowInter.
        fbInterstitialAd.InterstitialAdWillLogImpression = (delegate ()
        {
            print("AdsLog: FB Interstitial logged impression.");
            InterRequest();
        });

        // Cleared just before LoadAd, so ShowInter ignores the new object until its load callback
        // sets the flag.
        fbInterLoaded = false;

        // Initiate the request to load the ad.
        fbInterstitialAd.LoadAd();
    }

    public void AdmobRequestInterstitial()
    {
        string adUnitId = admob_interID;
        // The previous interstitial is destroyed before the field is replaced, because each
        // request builds a new object and attaches handlers to it.
        if (ad_interstitial != null) ad_interstitial.Destroy();
        ad_interstitial = new GoogleMobileAds.Api.InterstitialAd(adUnitId);


        AdRequest.Builder builder = new AdRequest.Builder().AddTestDevice("SIMULATOR");
        foreach (string testdevice in testDevices)
        {
            builder.AddTestDevice(testdevice);
        }
        AdRequest request = builder.Build();
        ad_interstitial.OnAdLoaded += HandleInterstitialLoaded;
        ad_interstitial.OnAdFailedToLoad += HandleInterstitialFailedToLoad;
        ad_interstitial.OnAdClosed += HandleInterstitialClosed;
        ad_interstitial.OnAdOpening += HandleInterstitialOpening;
        // Cleared before the load starts; HandleInterstitialLoaded sets it when the new ad is
        // ready.
        admodInterLoaded = false;
        print("AdsLog: Admob Interstitial start load");
        ad_interstitial.LoadAd(request);
    }

    public void HandleInterstitialLoaded(object sender, EventArgs args)
    {
        print("AdsLog: Admob Interstitial loaded");
        admodInterLoaded = true;
    }

    /// <summary>
    /// No retry happens here; the next ShowInter that finds nothing loaded makes a new request.
    /// </summary>
    public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        print("AdsLog: Admob Interstitial Failed to load: " + args.Message);

    }

    /// <summary>
    /// Requests the next interstitial as soon as one is dismissed, through InterRequest, so
    /// enable_inter and adsCat still apply.
    /// </summary>
    private void HandleInterstitialClosed(object sender, EventArgs args)
    {
        print("AdsLog: Admob Interstitial Closed");
        InterRequest();
    }

    private void HandleInterstitialOpening(object sender, EventArgs args)
    {
        print("AdsLog: Admob Interstitial Opening");
    }

    

    /// <summary>
    /// The loaded flag is cleared and the show time is stored, which restarts the time_show_ads gap
    /// that ShowInter checks.
    /// </summary>
    private void FbShowInterstitial()
    {
        fbInterstitialAd.Show();
        fbInterLoaded = false;
        PlayerPrefsX.SetLong("time_show_ads", GlobalCountDown.currentTimeMillis());
    }

    /// <summary>
    /// Same bookkeeping as FbShowInterstitial, for the Google Mobile Ads interstitial.
    /// </summary>
    private void AdmobShowInterAds()
    {
        ad_interstitial.Show();
        admodInterLoaded = false;
        PlayerPrefsX.SetLong("time_show_ads", GlobalCountDown.currentTimeMillis());

    }

    private void AdmobRequestRewardedVideo()
    {
        // A null field marks the first call. Later calls reuse the stored instance and only send a
        // new load request.
        if (ad_rewardBasedVideo == null)
        {
            ad_rewardBasedVideo = RewardBasedVideoAd.Instance;

            // RewardBasedVideoAd is a singleton, so handlers should only be registered once.
            ad_rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;
            ad_rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
            ad_rewardBasedVideo.OnAdOpening += HandleRewardBasedVideoOpened;
            ad_rewardBasedVideo.OnAdStarted += HandleRewardBasedVideoStarted;
            ad_rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
            ad_rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
            ad_rewardBasedVideo.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;
        }

        string adUnitId = admob_rewardID;

        // Unlike the banner and interstitial requests, this builder does not add SIMULATOR; only
        // the testDevices entries are registered.
        AdRequest.Builder builder = new AdRequest.Builder();
        foreach (string testdevice in testDevices)
        {
            builder.AddTestDevice(testdevice);
        }

        AdRequest request = builder.Build();
        ad_rewardBasedVideo.LoadAd(request, adUnitId);
    }

    public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
    {
        admobRewardLoaded = true;
        print("AdsLog: Admob HandleRewardBasedVideoLoaded event received");
        admobRewardLoading = false;
    }

    /// <summary>
    /// Both flags are cleared, so the next RewairdRequest can start a fresh load.
    /// </summary>
    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        admobRewardLoaded = false;
        admobRewardLoading = false;
        print("AdsLog: Admob HandleRewardBasedVideoFailedToLoad event received with message: " + args.Message);
    }

    public void HandleRewardBasedVideoOpened(object sender, EventArgs args)
    {
        print("AdsLog: Admob HandleRewardBasedVideoOpened event received");
    }

    public void HandleRewardBasedVideoStarted(object sender, EventArgs args)
    {

        print("AdsLog: Admob HandleRewardBasedVideoStarted event received");
    }

    /// <summary>
    /// The next rewarded video is requested first. Then isRewardWatched, set by
    /// HandleRewardBasedVideoRewarded, decides whether the scene grants or skips the reward.
    /// </summary>
    public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        print("AdsLog: Admob HandleRewardBasedVideoClosed event received");
        RewairdRequest();
        if (isRewardWatched) RewardRecieved();
        else DismissReward();
      
    }

    /// <summary>
    /// Type and amount are only logged; the reward itself is granted later, in
    /// HandleRewardBasedVideoClosed, through this flag.
    /// </summary>
    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        string type = args.Type;
        double amount = args.Amount;
        print("HandleRewardBasedVideoRewarded event received for "
                           + amount.ToString() + " " + type);
        isRewardWatched = true;

    }

    public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
    {
        print("HandleRewardBasedVideoLeftApplication event received");
    }

    /// <summary>
    /// Facebook Ads
    /// </summary>
    public void FBLoadRewardedVideo()
    {
        // Each call replaces the previous rewarded object. fbrewardIsLoaded is set only by the
        // load callback below and is cleared when the video is shown.
        fbrewardedVideoAd = new RewardedVideoAd(fb_rewardID);
        fbrewardedVideoAd.Register(this.gameObject);

        fbrewardedVideoAd.RewardedVideoAdDidLoad = (delegate ()
        {
            UnityEngine.Debug.Log("RewardedVideo ad loaded.");
            fbrewardIsLoaded = true;
        });

        // A failed load requests a Google Mobile Ads rewarded video directly, without the
        // enable_reward and loading checks in RewairdRequest.
        fbrewardedVideoAd.RewardedVideoAdDidFailWithError = (delegate (string error)
        {
            UnityEngine.Debug.Log("RewardedVideo ad failed to load with error: " + error);
            AdmobRequestRewardedVideo();

        });

        // After an impression, the next rewarded video is requested through RewairdRequest, which
        // loads from Google Mobile Ads.
        fbrewardedVideoAd.RewardedVideoAdWillLogImpression = (delegate ()
        {
            UnityEngine.Debug.Log("RewardedVideo ad logged impression.");
            RewairdRequest();
        });

        fbrewardedVideoAd.RewardedVideoAdDidClick = (delegate ()
        {
            UnityEngine.Debug.Log("RewardedVideo ad clicked.");
        });

        // Initiate the request to load the ad.
        fbrewardedVideoAd.LoadAd();
    }


    private void FbShowRewardedVideo()
    {
        fbrewardedVideoAd.Show();
        fbrewardIsLoaded = false;
      
    }

    private void admodShowReward()
    {
        ad_rewardBasedVideo.Show();
        admobRewardLoaded = false;
    }


    /// <summary>
    /// Firebase config
    /// </summary>
    private void firebaseConfig()
    {
        // Registered before the fetch, so Remote Config has values for these keys before any fetch
        // completes.
        Dictionary<string, object> defaults = new Dictionary<string, object>();

        // These are the values that are used if we haven't fetched data from the
        // service yet, or if we ask for values that the service doesn't have:

        defaults.Add("time_show_ads", 300000);
        defaults.Add("enable_banner", "false");
        defaults.Add("enable_inter", "false");
        defaults.Add("enable_reward", "false");
        defaults.Add("adsCat", "fb");
        FirebaseRemoteConfig.SetDefaults(defaults);
    }

    public void FetchData()
    {
        // FetchDataAsync gets data from the Remote Config service.
        ConfigSettings settings;
        settings = new ConfigSettings();
        settings.IsDeveloperMode = true;
        UnityEngine.Debug.Log("Fetching data...");

        System.Threading.Tasks.Task fetchTask = null;
        // IsDeveloperMode is set true just above, so the zero expiration branch is taken and every
        // call fetches from the service. The other branch's 36000000000 ticks equal one hour.
        if (settings.IsDeveloperMode)
        {
            //If the IsDeveloperMode property is set to true, the default cache expiration is set to 0
            //This can be used if you'd like your app to fetch new values from the Remote Config service each time a fetch call is made
            fetchTask = FirebaseRemoteConfig.FetchAsync(TimeSpan.Zero);
        }
        else
        {
            //You can set cacheExpiration to whatever value you'd like as well
            //If you call FetchAync() before your cache expiration has lapsed, cached values are used
            //If the cache HAS lapsed, new values are fetched from the service
            fetchTask = FirebaseRemoteConfig.FetchAsync(TimeSpan.FromTicks(36000000000));
        }

        // FetchComplete runs on the Unity main thread, where the fields it sets are read; an error
        // it throws is logged rather than lost with the continuation task.
        fetchTask.ContinueWith(FetchComplete, TaskScheduler.FromCurrentSynchronizationContext())
            .ContinueWith(t => UnityEngine.Debug.Log("Remote data not read: " + t.Exception.InnerException.Message), TaskContinuationOptions.OnlyOnFaulted);
    }

    /// <summary>
    /// Runs after the fetch whatever its outcome. The task state is only logged; LastFetchStatus
    /// decides whether the ads JSON is applied.
    /// </summary>
    void FetchComplete(Task fetchTask)
    {
        if (fetchTask.IsCanceled)
        {
            UnityEngine.Debug.Log("Fetch canceled.");
        }
        else if (fetchTask.IsFaulted)
        {
            UnityEngine.Debug.Log("Fetch encountered an error.");
        }
        else if (fetchTask.IsCompleted)
        {
            UnityEngine.Debug.Log("Fetch completed successfully!");
        }

        var info = FirebaseRemoteConfig.Info;
        switch (info.LastFetchStatus)
        {
            case LastFetchStatus.Success:
                // Fetched values are activated before "ads" is read, so the JSON read is the one
                // just fetched.
                FirebaseRemoteConfig.ActivateFetched();
                UnityEngine.Debug.Log(String.Format("Remote data loaded and ready (last fetch time {0}).", info.FetchTime));

                json = FirebaseRemoteConfig.GetValue("ads").StringValue;
                LoadDataFromFireBase(json);
                break;

            case LastFetchStatus.Failure:
                switch (info.LastFetchFailureReason)
                {
                    // With an unknown failure nothing is applied, so the fields keep their current
                    // values; before any load, that means every format stays disabled.
                    case FetchFailureReason.Error:
                        UnityEngine.Debug.Log("Fetch failed for unknown reason");
                        break;
                    case FetchFailureReason.Throttled:
                        UnityEngine.Debug.Log("Fetch throttled until " + info.ThrottledEndTime);
                        // When throttled, the currently active "ads" value is still applied, so a
                        // value activated by an earlier fetch configures the ads.
                        json = FirebaseRemoteConfig.GetValue("ads").StringValue;
                        LoadDataFromFireBase(json);
                        break;
                }
                break;

            case LastFetchStatus.Pending:
                UnityEngine.Debug.Log("Latest Fetch call still pending.");
                break;
        }
    }

    /// <summary>
    /// Only the android section is read. Fields are assigned in order, so if long.Parse throws on a
    /// non-numeric time_show_ads, the IDs and enable flags are already updated while time_show_ads
    /// and adsCat keep their old values. The exception then ends up in the faulted continuation set
    /// in FetchData.
    /// </summary>
    private void LoadDataFromFireBase(string json)
    {
        AdsObject myAds = JsonMapper.ToObject<AdsObject>(json);

        admob_bannerID = myAds.android.admob_bannerID;
        admob_interID = myAds.android.admob_interID;
        admob_rewardID = myAds.android.admob_rewardID;

        fb_bannerID = myAds.android.fb_bannerID;
        fb_interID = myAds.android.fb_interID;
        fb_rewardID = myAds.android.fb_rewardID;

        enable_banner = myAds.android.enable_banner;
        enable_inter = myAds.android.enable_inter;
        enable_reward = myAds.android.enable_reward;

        time_show_ads = long.Parse(myAds.android.time_show_ads);

        adsCat = myAds.android.adsCat;
        print("AdsLog: fbbannerId " + fb_bannerID + ",adMobBannerId " + admob_bannerID);
        print("AdsLog: fbInterID " + fb_interID + ",adMobInterID " + admob_interID);
        print("AdsLog: fbRewadID " + fb_rewardID + ",adMobRewardID " + admob_rewardID);
    }

    /// <summary>
    /// WaitForSeconds counts scaled time, so with Time.timeScale at 0 the request never happens.
    /// </summary>
    IEnumerator LoadAllAds(float t)
    {
        yield return new WaitForSeconds(t);
        LoadALlADs();
    }

    /// <summary>
    /// Only the banner is requested at startup. Interstitials and rewarded videos are first
    /// requested when a show call finds nothing loaded.
    /// </summary>
    public void LoadALlADs()
    {
        BannerRequest();

    }

   
 

    public void buttonInterClick()
    {
        ShowInter();
    }

    public void buttonRewardCLick()
    {
        ShowReward();
    }

    /// <summary>
    /// Clears the flag so the next video starts unrewarded, then calls the scene's SceneController.
    /// GameObject.Find needs an active object named SceneController, or the call throws on null.
    /// </summary>
    public void RewardRecieved()
    {
        isRewardWatched = false;
        //reward accept here

        GameObject.Find("SceneController").GetComponent<SceneController>().RecieveSecondChance();
    }

    /// <summary>
    /// isRewardWatched is already false on this path, so only the scene needs telling.
    /// </summary>
    public void DismissReward()
    {
        GameObject.Find("SceneController").GetComponent<SceneController>().SkipSecondChance();
    }


    /// <summary>
    /// Shape expected for the "ads" JSON. LitJson maps JSON keys to these property names, so the
    /// keys must match them, and every value, including time_show_ads, is a string.
    /// </summary>
    public class AdsObject
    {
        public AdsField android { get; set; }
        public AdsField ios { get; set; }

        public class AdsField
        {
            public string admob_bannerID { get; set; }
            public string admob_interID { get; set; }
            public string admob_rewardID { get; set; }

            public string fb_bannerID { get; set; }
            public string fb_interID { get; set; }
            public string fb_rewardID { get; set; }

            public string time_show_ads { get; set; }
            public string enable_banner { get; set; }
            public string enable_inter { get; set; }
            public string enable_reward { get; set; }
            public string adsCat { get; set; }



        }
    }

}
