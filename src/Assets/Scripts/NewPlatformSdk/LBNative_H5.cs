/*
 * Backend for web builds, in which almost every native action does nothing. CallAction_Void
 * ignores its input, CallAction_Retstr answers "unknown" to every code, and callback requests only
 * log and keep the delegate in a private field. As a result, checks that compare a reply with "1",
 * such as IsInterstitialReady, return false. Reward videos are never reported ready, and fixed
 * strings stand in for the store, channel and device names. Start defers to the base class, banner
 * sizes come from a fixed table scaled by getIOSDisplayScaleTimes, and the device type comes from
 * exact screen ratios.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using TORVILOR;

namespace TORVILOR
{
    public class LBNative_H5 : LBNative
    {
        /// <summary>
        /// Replaced on every CallAction_Void_Callback call; this class writes it instead of
        /// lastCallbackDelegate.
        /// </summary>
        private Action<int, string> last_callback_delegate = null;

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
        }

        public override string GetThisAppVerName()
        {
            // Reads Unity's player version directly instead of asking native code.
            return Application.version;//background version name
        }

        public override void CallAction_Void(int actiontype, string param = "")
        {
        }

        public override void CallAction_Void_Callback(int actiontype, int callbackTag, string param = "", Action<int, string> callbackDelegate = null)
        {
            Debug.Log("CallAction_Void_Callback: " + actiontype + ", param:" + param);

            last_callback_delegate = callbackDelegate;
        }

        public override string CallAction_Retstr(int actiontype, string param = "")
        {
            // Every code gets the same answer, so callers comparing the reply with "1" or with an
            // empty string get false.
            return "unknown";
        }

        public override void InAppPurchase(int callbackTag, string iapId, Action<int, string> callback)
        {
            // When purchases are disabled, the callback is never stored.
            if (s_iapDisabled)
            {
                return;
            }

            string parameters = iapId;

            CallAction_Void_Callback(ACTION_BUY_PRODUCT, callbackTag, parameters, callback);
        }

        public override void SaveTextureToSystemAlbum(Texture2D texture, string folderName = "")
        {

        }

        public override void SaveLastScreenshotToSystemAlbum(string folderName = "")
        {
        }

        public override void StartBanner()
        {
        }

        public override void ShowBanner(string adsId, char adSize, int x, int y)
        {
            // Without Start, an error is logged and Unity is asked to quit before any banner
            // request is built.
            if (!s_started)
            {
                Debug.LogError("WJUtils not started, quiting!");
                Application.Quit();

                return;
            }


            Debug.Log("show ads.");
            // Visibility is recorded even though CallAction_Void does nothing on this platform.
            s_adIsVisible = true;
            string param = string.Format("{0},{1},{2},{3},{4},{5},{6},{7}", adSize, x, y, 0, 0, adsId, 0, 0);

            CallAction_Void(ACTION_TOGGLE_AD_API, param);
        }

        public override Vector2 GetBannerRealSize(char adSize)
        {
            float pixWidth = 0;
            float pixHeight = 0;

            // Fixed pixel sizes for codes '1' to '4', and 0 by 0 for any other code. For example,
            // '4' with a scale factor of 1 gives 728 by 90.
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
            if (IsBannerRemoved())
                return false;

            // The reply is always "unknown", so this returns false even when ads are not removed.
            return CallAction_Retstr(ACTION_GET_CHARTBOOST_IS_INTERSTITIAL_READY) == "1";
        }

        public override void ShowInterstitialOnPlayButton()
        {
            if (!LBUnityHelper.CanClick("playClick", LBNative.MIN_PLAYBUTTON_AD_INTERVAL))
            {
                return;
            }

            // Applies the throttle and first-play rules and sets the played flag, but never shows
            // an interstitial.
            if (!mIsShowChartboostOnPlayButtonPlayed && PlayerPrefs.GetInt("isFirstPlay", 1) != 1)
            {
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

        }

        public override string GetDeviceType()
        {
            // Checks both orientations with exact float equality. For example, a 2048x1536
            // landscape screen matches the iPad ratio through height/width. Anything that does not
            // match exactly returns "unknown".
            float normalRatio = (float)Screen.width / Screen.height;
            float r = (float)Screen.height / Screen.width;
            float iPhone3_4ratioHW = (float)2 / 3;//0.6666667
            float iPhone5_6ratioHW = 0.5633803f;
            float iPad1_4ratioHW = (float)3 / 4;//0.75
            float iPadProratioHW = 0.69849246231155778894472361809045f;
            float iPhoneXratioHW = 0.46182266f;
            float iPhoneXR_11ratioHW = 0.46205357f;
            float iPhoneXsMAX_11ProMAXratioHW = 0.46205357f;
            string currentDeviceType = "";

            if (normalRatio == iPhone3_4ratioHW || r == iPhone3_4ratioHW)
            {
                currentDeviceType = "iPhone";
            }
            else if (normalRatio == iPhone5_6ratioHW || r == iPhone5_6ratioHW)
            {
                currentDeviceType = "iPhone5";
            }
            else if (normalRatio == iPad1_4ratioHW || r == iPad1_4ratioHW)
            {
                currentDeviceType = "iPad";
            }
            else if (normalRatio == iPadProratioHW || r == iPadProratioHW)
            {
                currentDeviceType = "iPadPro";
            }
            else if (normalRatio == iPhoneXratioHW || r == iPhoneXratioHW)
            {
                currentDeviceType = "iPhoneX";
            }
            else if (normalRatio == iPhoneXR_11ratioHW || r == iPhoneXR_11ratioHW)
            {
                currentDeviceType = "iPhoneXR";
            }
            else if (normalRatio == iPhoneXsMAX_11ProMAXratioHW || r == iPhoneXsMAX_11ProMAXratioHW)
            {
                currentDeviceType = "iPhoneXSMax";
            }
            else
            {
                currentDeviceType = "unknown";
            }

            return currentDeviceType;
        }

        public override string GetPlatformStoreName()
        {
            return "H5";
        }

        public override string GetChannelName()
        {
            return "OPPO_H5";
        }

        public override string GetCompassBIStyleDeviceType()
        {
            return "";
        }

        public override string GetDeviceOSFullname()
        {
            return "";
        }

        public override bool IsGetFreeRewardVideoReady(bool removeGetFreeByAdsRemoved = true, string getFreeLockKey = "")
        {
            // Ignores both arguments and reports the reward as never ready.
            return false;
        }

        public override void PlayGetFreeRewardVideo(string getFreeLockKey, bool removeThisGetFreeUnlocked = true)
        {

        }

        override protected void AddLocalNotification(string notifiText, float waitSecond, bool clearAllNotifi = false, string soundFileName = "notifi.mp3")
        {
        }
    }//End of class
}
