/*
 * iOS backend whose three bridge methods are empty in this class. CallAction_Void does nothing,
 * CallAction_Retstr returns "unknown", and CallAction_Void_Callback only stores the delegate. The
 * public methods still build the same action codes and parameter strings as the Android class and
 * pass them to these methods, without any channel checks. Because every reply is "unknown",
 * readiness checks return false and GDPR consent reads as not initialized, while the device-type,
 * device-info and UID queries return "unknown".
 */
using System;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using TORVILOR;

namespace TORVILOR
{
    public class LBNative_IOS : LBNative
    {
        public override void Start(string packageName, string signature, bool checkSignature = true)
        {
            base.Start(packageName, signature, checkSignature);
        }

        public override bool CheckAppSignature(string signature)
        {
            return true;
        }

        public override void SetTorvilorNativeAndroidVersion(int version = 2)
        {

        }

        public override bool IsUseNewAndroidAdRule()
        {
            return false;
        }

        public override void CheckIapPurchaseFinish()
        {
            // Purchase finishing on this platform is a single consume-all action with no
            // parameter.
            CallAction_Void(ACTION_IAP_CONSUME_ALL);
        }

        public override string GetThisAppVerName()
        {
            // Reads Unity's player version instead of querying native code.
            return Application.version;//background version name
        }

        public override void CallAction_Void(int actiontype, string param = "")
        {

        }

        public override void CallAction_Void_Callback(int actiontype, int callbackTag, string param = "", Action<int, string> callbackDelegate = null)
        {
            // Each request replaces the stored delegate, so only the most recent callback is kept.
            lastCallbackDelegate = callbackDelegate;
        }

        public override string CallAction_Retstr(int actiontype, string param = "")
        {
            return "unknown";
        }

        public override void InAppPurchase(int callbackTag, string iapId, Action<int, string> callback)
        {
            // When purchases are disabled, nothing is sent and the callback is not stored.
            if (s_iapDisabled)
            {
                return;
            }

            string parameters = iapId;

            CallAction_Void_Callback(ACTION_BUY_PRODUCT, callbackTag, parameters, callback);
        }

        public override void ShowMessageBox(string titleAndMessage)
        {
            CallAction_Void(ACTION_SHOW_TIP, titleAndMessage);
        }

        public override void ShowMessageBoxYesNo(string titleAndMessage, int callbackTag, Action<int, string> callback)
        {
            CallAction_Void_Callback(ACTION_SHOW_SELECT, callbackTag, titleAndMessage, callback);
        }

        public override void SaveTextureToSystemAlbum(Texture2D texture, string folderName = "")
        {
            // The texture is first written to a temporary path by LBCaptureHelper, and that path
            // is then passed with action 34.
            CallAction_Void(34, LBCaptureHelper.SaveTextureToTemporaryFolderPath(texture));
        }

        public override void SaveLastScreenshotToSystemAlbum(string folderName = "")
        {
            string path = LBCaptureHelper.SaveLastScreenshot();
            // A null or empty path means no screenshot was saved, so action 34 is skipped.
            if (string.IsNullOrEmpty(path)) return;
            CallAction_Void(34, path);
        }

        public override void StartBanner()
        {
            CallAction_Void(ACTION_UNITY_START_BANNER);
        }

        public override void ShowBanner(string adsId, char adSize, int x, int y)
        {
            // Without Start, an error is logged and Unity is asked to quit, and the method returns
            // before sending anything.
            if (!s_started)
            {
                Debug.LogError("WJUtils not started, quiting!");
                Application.Quit();

                return;
            }


            // Uses the same eight-field format as Android: size, x, y, 0, 0, ad id, 0, 0.
            string param = string.Format("{0},{1},{2},{3},{4},{5},{6},{7}", adSize, x, y, 0, 0, adsId, 0, 0);

            CallAction_Void(ACTION_TOGGLE_AD_API, param);
        }

        public override Vector2 GetBannerRealSize(char adSize)
        {
            float pixWidth = 0;
            float pixHeight = 0;

            // Fixed pixel sizes for codes '1' to '4', and 0 by 0 otherwise. For example, '2' with
            // a scale factor of 2 gives 600 by 500.
            if (adSize == '1')
            {
                pixWidth = 320;
                pixHeight = 50;
            }
            else if (adSize == '2')
            {
                pixWidth = 300;
                pixHeight = 250;
            }
            else if (adSize == '3')
            {
                pixWidth = 468;
                pixHeight = 60;
            }
            else if (adSize == '4')
            {
                pixWidth = 728;
                pixHeight = 90;
            }
            //スケール差を補正
            float displayScaleTimes = getIOSDisplayScaleTimes();

            return new Vector2(pixWidth * displayScaleTimes, pixHeight * displayScaleTimes);
        }

        public override bool IsInterstitialReady()
        {
            // When ads are removed, false is returned before any native query.
            if (IsBannerRemoved())
                return false;

            return CallAction_Retstr(ACTION_GET_CHARTBOOST_IS_INTERSTITIAL_READY) == "1";
        }

        public override void ShowInterstitialOnPlayButton()
        {
            // Throttled under playClick. The first allowed call only clears isFirstPlay, and the
            // next allowed call shows the startup interstitial once.
            if (!LBUnityHelper.CanClick("playClick", LBNative.MIN_PLAYBUTTON_AD_INTERVAL))
            {
                return;
            }

            if (!mIsShowChartboostOnPlayButtonPlayed && PlayerPrefs.GetInt("isFirstPlay", 1) != 1)
            {
                ShowInterstitial(InterstitialLocation.Startup);
                mIsShowChartboostOnPlayButtonPlayed = true;
            }

            if (PlayerPrefs.GetInt("isFirstPlay", 1) == 1)
            {
                PlayerPrefs.SetInt("isFirstPlay", 0);
                PlayerPrefs.Save();
            }
        }

        public override void FirstTimeRating(string title, string msg, string rateUrl)
        {
            // Unlike Android, the rating request is always sent natively as title, message and URL
            // joined by commas.
            StringBuilder param = new StringBuilder(title);
            param.Append(",").Append(msg).Append(",").Append(rateUrl);
            CallAction_Void(ACTION_RATE_STORE, param.ToString());
        }

        public override string GetDeviceType()
        {
            return CallAction_Retstr(ACTION_GET_DEVICE_TYPE);
        }

        public override string GetPlatformStoreName()
        {
            return "iOS";
        }

        public override string GetChannelName()
        {
            return "APP_STORE";//Finaly,return APP_STORE
        }


        public override string GetCompassBIStyleDeviceType()
        {
            return CallAction_Retstr(ACTION_GET_DEVICE_INFO_IOS);
        }

        public override string GetDeviceOSFullname()
        {
            return CallAction_Retstr(ACTION_GET_DEVICE_INFO_ANDROID);
        }

        public override string GetDeviceUID()
        {
            // The IDFV reply comes first, and the UUID action is used only if that reply is
            // exactly empty.
            string str = CallAction_Retstr(ACTION_GET_DEVICE_IDFV);

            if (str == "")//This should never be happen.
            {
                str = CallAction_Retstr(ACTION_GET_DEVICE_UUID);
            }

            return str;
        }

        public override bool HasIDFA()
        {
            // Reports true whenever the IDFV action returns a non-empty string.
            return CallAction_Retstr(ACTION_GET_DEVICE_IDFV) != "";
        }

        override protected void AddLocalNotification(string notifiText, float waitSecond, bool clearAllNotifi = false, string soundFileName = "notifi.mp3")
        {
            // The sound name is kept only if a file with that name exists one directory above
            // Application.dataPath. Otherwise an empty name is sent.
            soundFileName = File.Exists(Application.dataPath + "/../" + soundFileName) ? soundFileName : "";

            // Pipe-separated fields, for example "Hi", 60, false with no sound file → "Hi|60|0|".
            string param = string.Format("{0}|{1}|{2}|{3}", notifiText, waitSecond, (clearAllNotifi ? "1" : "0"), soundFileName);
            CallAction_Void(ACTION_ADD_LOCAL_NOTIFICATION, param);
        }

        public override bool IsGetFreeRewardVideoReady(bool removeGetFreeByAdsRemoved = true, string getFreeLockKey = "")
        {
            // When removeGetFreeByAdsRemoved is true and ads are removed, the reward is hidden.
            // Otherwise only a reply of exactly "1" counts as ready.
            if (removeGetFreeByAdsRemoved == true && IsBannerRemoved())
            {
                return false;
            }

            return CallAction_Retstr(ACTION_TAPJOY_GET_FREE_REWARD_VIDEO_IS_READY, getFreeLockKey).Equals("1");
        }

        public override void PlayGetFreeRewardVideo(string getFreeLockKey, bool removeThisGetFreeUnlocked = true)
        {
            // The key is recorded, and by default its unlocked state is cleared, before the play
            // request is sent.
            s_lastWatchGetFreeLockKey = getFreeLockKey;

            if (removeThisGetFreeUnlocked)
            {
                SetGetFreeUnlocked(getFreeLockKey, false);
            }

            CallAction_Void(ACTION_TAPJOY_PLAY_GET_FREE_REWARD_VIDEO, getFreeLockKey);
        }

        public override void SetGDPRAdsConsent(bool consent)
        {
            // Consent is sent as "1" or "0" with no channel check.
            CallAction_Void(ACTION_SET_GDPR_ADS_CONSENT, (consent ? "1" : "0"));
        }

        public override GDPRConsentStatus GetGDPRAdsConsent()
        {
            string res = CallAction_Retstr(ACTION_GET_GDPR_ADS_CONSENT);

            // Same two-character mapping as Android: "00" and "01" mean not initialized, "10"
            // means no consent, "11" means consent, and anything else means not initialized.
            if (res.Equals("00") || res.Equals("01"))
            {
                return GDPRConsentStatus.SDK_NOT_INITIALIZED;
            }
            else if (res.Equals("10"))
            {
                return GDPRConsentStatus.NO_USER_CONSENT;
            }
            else if (res.Equals("11"))
            {
                return GDPRConsentStatus.HAS_USER_CONSENT;
            }

            return GDPRConsentStatus.SDK_NOT_INITIALIZED;
        }

        public override void PlayUIImpactFeedback(int type)
        {
            // The feedback type is passed as decimal text.
            CallAction_Void(ACTION_IOS_IMPACT_FEEDBACK, type.ToString());
        }
    }//End of class
}
