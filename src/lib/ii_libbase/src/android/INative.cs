/*
 * Declares the contract that game code uses to reach a native platform layer for ads, purchases,
 * sharing, ratings, notifications, leaderboards, consent and device queries. Results come back in
 * three ways: return values, the events and delegate properties, or an Action<int, string> passed
 * together with an int callbackTag. Members marked Obsolete with true as the second argument cause
 * a compile error wherever they are called, yet every implementer must still provide them because
 * they remain part of the interface.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TORVILOR
{
    public interface INative
    {
        /// <summary>
        /// OnSubscription and OnIapFail are read-write properties, not events, so assigning one
        /// replaces any handler already set, and outside code can also invoke or clear it. The
        /// events below only let outside code add or remove handlers, and only the implementing
        /// class can raise them.
        /// </summary>
        Action<string> OnSubscription { get; set; }

        Action<string> OnIapFail { get; set; }

        event Action OnInterstitialStart;

        event Action OnInterstitialStop;

        event Action OnInterstitialFail;

        event Action OnFeedListStart;

        event Action OnFeedListStop;

        event Action<int> OnAdsClick;

        event Action OnRealNameAuthenticationSuceess;

        event Action OnRealNameAuthenticationUIClose;

        event Action<string> OnInAppPurchaseRetrySuccess;

        event Action<string, int> OnGetFreeRewardVideoCallback;

        event Action<string, int> OnGetFreeRewardVideoClose;

        event Action<string, int> OnGetFreeRewardVideoStart;

        event Action OnHuaWeiGiftCodeSuccessed;

        event Action OnShowGDPRDialog;

        event Action<bool, string> OnShareResultCallback;

        /// <summary>
        /// Optional-parameter defaults come from the declaration the caller compiles against. A
        /// call through INative that omits checkSignature passes true, even if an implementation
        /// declares a different default; the version default of 2 below works the same way.
        /// </summary>
        void Start(string packageName, string signature, bool checkSignature = true);

        bool CheckAppSignature(string signature);

        void SetTorvilorNativeAndroidVersion(int version = 2);

        bool IsUseNewAndroidAdRule();

        void CheckIapPurchaseFinish();

        bool IsFirstRunAfterInstall();

        void OpenURL(string url, bool openInApp = false);

        /// <summary>
        /// SendEMail needs at least an address and a subject, so a call with a single string can
        /// only bind to the allInOne overload. The content and attachment arguments default to
        /// empty strings.
        /// </summary>
        void SendEMail(string toAddress, string subject, string content = "", string attachment = "");

        void SendEMail(string allInOne);

        void FacebookUploadPhoto(string photoFileName, string description = "", string facebookId = "");

        void SharePhoto(string photoFileName, string description, string facebookId);

        void RichSharePhoto(string photoFileName, string description, string URL, string hashTag);

        string GetThisAppVerName();

        void CallAction_Void(int actiontype, string param = "");

        /// <summary>
        /// callbackDelegate defaults to null, so a caller may supply only the tag and the action
        /// type, with no delegate at all.
        /// </summary>
        void CallAction_Void_Callback(int actiontype, int callbackTag, string param = "", Action<int, string> callbackDelegate = null);

        string CallAction_Retstr(int actiontype, string param = "");

        void Broadcast(string funcName);

        void Broadcast(string funcName, object param);

        void Native_Callback(string param);

        bool HandleActionCallback(int tag, string value, int action);

        void CheckSubscriptionActive();

        void InAppPurchase(int callbackTag, string iapId, Action<int, string> callback);

        /// <summary>
        /// Callers get a compile error here, so purchases cannot be restored through this
        /// interface.
        /// </summary>
        [Obsolete("苹果内购的Restore功能，安卓不支持"
            + "\tHCG的内购使用第三方收据验证，已重新用IapManager.cs进行封装，不使用这个Action进行调用", true)]
        void InAppRestore(int callbackTag, Action<int, string> callback);

        void SetInAppPurchased(string iapId, bool purchased);

        /// <summary>
        /// iapAllId is optional and defaults to null, so a one-argument call checks only iapId.
        /// </summary>
        bool IsInAppPurchased(string iapId, string iapAllId = null);

        void SetIapDisabled(bool disabled);

        bool IsIapDisabled();

        List<object> GetProductInfoList();

        void ShowMessageBox(string titleAndMessage);

        /// <summary>
        /// Like SendEMail, these overloads split on argument count: one string goes to the
        /// titleAndMessage form, two strings to the separate title and message form.
        /// </summary>
        void ShowMessageBox(string title, string message);

        void ShowMessageBoxYesNo(string titleAndMessage, int callbackTag, Action<int, string> callback);

        void ShowMessageBoxYesNo(string title, string message, int callbackTag, Action<int, string> callback);

        void SaveTextureToSystemAlbum(Texture2D texture, string folderName = "");

        void SaveLastScreenshotToSystemAlbum(string folderName = "");

        void StartBanner();

        /// <summary>
        /// The banner size is passed as a single char. GetBannerRealSize takes the same char type,
        /// so a caller can ask for the on-screen size of the size it requested.
        /// </summary>
        void ShowBanner(string adsId, char adSize, int x, int y);

        void HideBanner();

        void RemoveBanner();

        bool IsBannerVisible();

        bool IsBannerReallyVisible();

        bool IsBannerRemoved();

        void SetBannerRemoved(bool value);

        Vector2 GetBannerRealSize(char adSize);

        [Obsolete("废弃 早期的全屏广告", true)]
        void PrepareAdsFullScreen(string interstitialId);

        [Obsolete("废弃 早期的全屏广告", true)]
        void ShowAdsFullScreen();

        bool IsInterstitialReady();

        /// <summary>
        /// The location is a typed InterstitialLocation, so callers pick one of the named
        /// placements rather than passing a raw number.
        /// </summary>
        void ShowInterstitial(InterstitialLocation location);

        void ShowInterstitialOnPlayButton();

        [Obsolete("废弃 iOS Chartboost广告家长控制弹窗选择结果", true)]
        void ChartboostParentControlPass(bool didPass);

        [Obsolete("弃用:国内安卓展示交叉推广广告，已废弃", true)]
        void ShowTorvilorCrossInterstitial();

        void ShowFeedList(float x, float y, float width, float height);

        void HideFeedList();

        void StartFeedList();

        void ShowFloatAds(float x, float y);

        void HideFloaterAds();

        void CheckRatingOnStartup(string title, string msg, string rateUrl, bool bnewVersionRateAgain);

        void PromptForRating(string title, string msg, string rateUrl, bool bnewVersionRateAgain);

        void FirstTimeRating(string title, string msg, string rateUrl);

        [Obsolete("弃用:iOS打开评价弹窗的家长控制开关，已废弃", true)]
        void SetRateClickCallbackEnabled(bool enabled);

        [Obsolete("弃用://iOS在评价弹窗的家长控制中选择继续进行评价，已废弃", true)]
        void RateDoRating(string rateUrl);

        /// <summary>
        /// Only callbackTag and topFileName are required here. Because the later parameters are all
        /// optional, including callback (default null), callers that change a flag after
        /// topFileName need named arguments to avoid setting each earlier flag.
        /// </summary>
        void ShowARCamera(int callbackTag, 
            string topFileName,
            bool topTouchAble = true, 
            bool topFullscreen = false,
            bool bgTouchAble = false, 
            bool bgFullscreen = false, 
            Action<int, string> callback = null,
            bool cameraFrame = false,
            string otherParams = "");

        string GetDeviceType();

        bool IsIPhone();

        bool IsIPad();

        bool IsAndroidNotchSupport();

        bool IsIphoneXSeries();

        bool IsIPhone5();

        bool IsIosLowPerformanceDevice();

        bool IsIosLowPerformanceDeviceIPad2();

        bool IsIosLowPerformanceDeviceIPad2Mini1();

        float getIOSDisplayScaleTimes();

        bool IsIosRetina();

        float GetDeviceOSVersion();

        string GetPlatformStoreName();

        string GetChannelName();

        string GetPackageName();

        string GetCompassBIStyleDeviceType();

        string GetDeviceOSFullname();

        string GetDeviceUID();

        bool HasIDFA();

        void RegisterNotification();

        void ClearAllLocalNotifications();

        void AddCommonLocalNotifications(string morrowMsg, string day357Msg, string day468Msg);

        void GameCenterLogin();

        void GameCenterShowLeaderBoard();

        void GameCenterShowAchievement();

        void GameCenterSubmitScore(long score, string category);

        void GameCenterSubmitAchievement(float percent, string achievement);

        bool IsGetFreeUnlocked(string getFreeLockKey);

        void SetGetFreeUnlocked(string getFreeLockKey, bool value);

        void ClearGetFreeUnlocked();

        /// <summary>
        /// With no arguments this checks readiness with removeGetFreeByAdsRemoved set to true and
        /// an empty lock key.
        /// </summary>
        bool IsGetFreeRewardVideoReady(bool removeGetFreeByAdsRemoved = true, string getFreeLockKey = "");

        /// <summary>
        /// removeThisGetFreeUnlocked defaults to true. Callers must pass false explicitly for any
        /// behavior tied to keeping that unlocked state.
        /// </summary>
        void PlayGetFreeRewardVideo(string getFreeLockKey, bool removeThisGetFreeUnlocked = true);

        string GetLastRewardVideoLockKey();

        void ShowAwardDialog(string thisAppId, string url);

        void ShowForParentDialog(string thisAppId, string url);

        bool IsNetworkAvailable();

        bool IsWifiNetworkAvailable();

        [Obsolete("弃用: 早期项目发送友盟事件的接口 游戏内事件不再使用友盟记录", true)]
        void UmengEvent(string eventId, params string[] values);

        void OpenHuaWeiGiftCode();

        void ShowHuaweiSignInButton();

        void HideHuaweiSignInButton();

        [Obsolete("弃用: Offer Wall广告是否加载成功，已废弃", true)]
        bool IsOfferwallReady();

        [Obsolete("弃用: 展示Offer Wall广告，已废弃", true)]
        void ShowOfferwall();

        [Obsolete("弃用: 检查Offer Wall广告的奖励，已废弃", true)]
        void CheckOfferwallRewardOnStartup();

        /// <summary>
        /// 设置获取到用户的GDPR个人数据授权信息
        /// true: 用户授权
        /// false: 用户拒绝
        /// </summary>
        void SetGDPRAdsConsent(bool consent);

        /// <summary>
        /// 获取用户的个人数据授权信息
        /// </summary>
        GDPRConsentStatus GetGDPRAdsConsent();

        /// <summary>
        /// 震动反馈
        /// </summary>
        void PlayUIImpactFeedback(int type);

        string GetLocaleCountryCode();

        void SetMaxUserID(string userID);
    }

    /// <summary>
    /// Default is set explicitly to 0 and the rest number on from it implicitly: Startup is 1,
    /// HomeScreen is 2 and LevelComplete is 3. Inserting a member before the end shifts every later
    /// value, which matters wherever the number is stored or sent across the native boundary.
    /// default(InterstitialLocation) is Default.
    /// </summary>
    public enum InterstitialLocation
    {
        Default = 0,
        Startup,
        HomeScreen,
        LevelComplete
    }
}
