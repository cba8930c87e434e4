/*
 * Stands in for native code when running in the Unity editor. CallAction_Void does nothing,
 * CallAction_Retstr answers four action codes with local values, and callback requests only log
 * and store the delegate. Ad readiness is simulated: interstitials by a random coin flip, and
 * reward videos by a flag that flips on the first query more than five seconds after the previous
 * flip. Banner sizes come from a fixed table scaled by getIOSDisplayScaleTimes, the channel is
 * fixed to TOUTIAO, and the device type is guessed from the screen's aspect ratio.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using TORVILOR;

namespace TORVILOR
{
    public class LBNative_Editor : LBNative
    {
        /// <summary>
        /// Simulated reward-video readiness, plus the Time.realtimeSinceStartup value of its last
        /// flip. Both start at false and 0.
        /// </summary>
        private bool s_testGetFreeIsReady = false;
        private float s_testGetFreeLastTime = 0;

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

        public override void CallAction_Void(int actiontype, string param = "")
        {
        }

        public override void CallAction_Void_Callback(int actiontype, int callbackTag, string param = "", Action<int, string> callbackDelegate = null)
        {
            Debug.Log("CallAction_Void_Callback: " + actiontype + ", param:" + param);

            // Nothing invokes the delegate here; it is only kept, so purchase and dialog callbacks
            // do not fire in the editor.
            lastCallbackDelegate = callbackDelegate;
        }

        public override string CallAction_Retstr(int actiontype, string param = "")
        {
            // Only four action codes get a real answer, and every other code returns "unknown".
            if (actiontype == ACTION_GET_SAVE_ALBUM_PATH)
            {
                string path = "C:\\AlbumTest";
                // The test album folder is created on first use so that screenshot saving has a
                // target directory.
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }

                return path;
            }
            else if (actiontype == ACTION_GET_DEVICE_DENSITY)
            {
                return "0";
            }
            else if (actiontype == ACTION_GET_DEVICE_MODEL)
            {
                return SystemInfo.deviceModel;
            }
            else if (actiontype == ACTION_GET_DEVICE_TYPE)
            {
                // Resolves through this class's ratio-based GetDeviceType rather than through
                // native code.
                return GetDeviceType();
            }

            return "unknown";
        }

        public override void InAppPurchase(int callbackTag, string iapId, Action<int, string> callback)
        {
            if (s_iapDisabled)
            {
                return;
            }

            string parameters = iapId;

            // No purchase takes place: the request is logged and the callback is stored, but the
            // callback is never invoked.
            CallAction_Void_Callback(ACTION_BUY_PRODUCT, callbackTag, parameters, callback);
        }

        public override void ShowMessageBox(string titleAndMessage)
        {
        }

        public override void ShowMessageBoxYesNo(string titleAndMessage, int callbackTag, Action<int, string> callback)
        {
        }

        public override void SaveTextureToSystemAlbum(Texture2D texture, string folderName = "")
        {

        }

        public override void SaveLastScreenshotToSystemAlbum(string folderName = "")
        {

            // Builds a timestamped path inside the test album folder. If the screenshot cannot be
            // written, the method returns before opening the album.
            string path = Path.Combine(CallAction_Retstr(ACTION_GET_SAVE_ALBUM_PATH, folderName), LBUnityHelper.GetSystemYMDHMS() + ".png");

            if (!LBCaptureHelper.SaveLastScreenshot(path))
            {
                return;
            }
            CallAction_Void(ACTION_OPEN_ALBUM);
            // The title and body are separated by '|' inside a single string.
            ShowMessageBox("Success!|The picture that created has been added into your Photos Album!\n\n" + path);
        }

        public override void StartBanner()
        {

        }

        public override void ShowBanner(string adsId, char adSize, int x, int y)
        {
            if (!s_started)
            {
                Debug.LogError("WJUtils not started, quiting!");
                Application.Quit();

                return;
            }


            Debug.Log("show ads.");
            // s_adIsVisible is set here and cleared in HideBanner, so banner visibility can still
            // be tracked while native calls do nothing.
            s_adIsVisible = true;
            string param = string.Format("{0},{1},{2},{3},{4},{5},{6},{7}", adSize, x, y, 0, 0, adsId, 0, 0);

            CallAction_Void(ACTION_TOGGLE_AD_API, param);
        }

        public override void HideBanner()
        {
            s_adIsVisible = false;
            Debug.Log("hide ads.");
            base.HideBanner();
        }

        public override Vector2 GetBannerRealSize(char adSize)
        {
            float pixWidth = 0;
            float pixHeight = 0;

            // Size codes '1' to '4' map to fixed pixel sizes, and any other code gives 0 by 0.
            // Both sides are multiplied by the scale factor; for example, '1' with a factor of 2
            // gives 640 by 100.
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

            // The int overload of Random.Range excludes its upper bound, so the result is 0 or 1
            // and the interstitial reads as ready about half the time.
            return UnityEngine.Random.Range(0, 2) == 1;
        }

        public override void ShowInterstitialOnPlayButton()
        {
            if (!LBUnityHelper.CanClick("playClick", LBNative.MIN_PLAYBUTTON_AD_INTERVAL))
            {
                return;
            }

            // Uses the same throttle and first-play rules as the device classes, but only the flag
            // is set and no interstitial is shown.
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
            CallRating(false, title, msg, rateUrl, false);
        }

        public override string GetDeviceType()
        {
            // Both width/height and height/width are compared with exact float equality, so either
            // orientation matches. For example, 1536x2048 or 2048x1536 gives 0.75 and returns
            // "iPad". Ratios that do not hit one of these float values exactly fall through to
            // "unknown".
            float normalRatio = (float)Screen.width / Screen.height;
            float r = (float)Screen.height / Screen.width;
            float iPhone3_4ratioHW = (float)2 / 3;//0.6666667
            float iPhone5_6ratioHW = 0.5633803f;
            float iPad1_4ratioHW = (float)3 / 4;//0.75
            float iPadProratioHW = (float)0.6984924623115578;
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
            return "Editor";
        }

        public override string GetChannelName()
        {
            return "TOUTIAO";
        }

        public override string GetCompassBIStyleDeviceType()
        {
            return "Editor";
        }

        public override string GetDeviceOSFullname()
        {
            return "Editor";
        }

        override protected void AddLocalNotification(string notifiText, float waitSecond, bool clearAllNotifi = false, string soundFileName = "notifi.mp3")
        {
            // The parameter string is built in the same format as on devices, but it is only
            // logged.
            string param = string.Format("{0}|{1}|{2}|{3}", notifiText, waitSecond, (clearAllNotifi ? "1" : "0"), soundFileName);
            Debug.Log("AddLocalNotification:" + param);
        }

        public override bool IsGetFreeRewardVideoReady(bool removeGetFreeByAdsRemoved = true, string getFreeLockKey = "")
        {
            if (removeGetFreeByAdsRemoved == true && IsBannerRemoved())
            {
                return false;
            }

            // Starting from false at time 0, the first query after five seconds of runtime sets
            // the flag to ready. Queries within the next five seconds keep returning true, and the
            // first query after that returns false again.
            bool shouldCheckNow = Time.realtimeSinceStartup - s_testGetFreeLastTime > 5;

            if (shouldCheckNow && !s_testGetFreeIsReady)
            {
                s_testGetFreeIsReady = true;
                s_testGetFreeLastTime = Time.realtimeSinceStartup;
            }
            else if (shouldCheckNow && s_testGetFreeIsReady)
            {
                s_testGetFreeIsReady = false;
                s_testGetFreeLastTime = Time.realtimeSinceStartup;
            }

            return s_testGetFreeIsReady;
        }

        public override void PlayGetFreeRewardVideo(string getFreeLockKey, bool removeThisGetFreeUnlocked = true)
        {
            // Only the key state is updated; no play request is sent.
            s_lastWatchGetFreeLockKey = getFreeLockKey;

            if (removeThisGetFreeUnlocked)
            {
                SetGetFreeUnlocked(getFreeLockKey, false);
            }
        }

        public override void OpenHuaWeiGiftCode()
        {
            // Simulates a native reply by calling Native_Callback directly. The message has three
            // fields joined by the first separator character: a random tag from 1 to 99, an empty
            // middle field, and the gift-code action code.
            Native_Callback(UnityEngine.Random.Range(1, 100).ToString() + ACTION_MESSAGE_SEPARATOR[0] + ACTION_MESSAGE_SEPARATOR[0] + ACTION_UNITY_OPEN_HUAWEI_GIFT_CODE);
        }
    }//End of class
}
