/*
 * Sends game requests to the Android native library. Every request goes through one of three
 * CallAction methods, and each of those opens the Java class wj.utils.LBLibraryAndroidUnity and
 * calls a static method with an action code and a string parameter. Start has to run first: it
 * sets s_started, updates the first-run PlayerPrefs keys, and asks Unity to quit if the native
 * package name or the optional signature check disagrees. Ratings, banners, purchases and consent
 * branch on GetChannelName. Callback-style requests store the caller's delegate in
 * lastCallbackDelegate, and each new request replaces the stored delegate.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using TORVILOR;

namespace TORVILOR
{
    public class LBNative_Android : LBNative
    {
        /// <summary>
        /// Holds the store name after the first native lookup; null means it has not been fetched.
        /// Because the field is static, all instances share the cached value.
        /// </summary>
        static string s_storeName = null;

        public override void Start(string packageName, string signature, bool checkSignature = true)
        {
            Debug.Log(string.Format("LBNative_Android:Start>packageName:{0} signature{1} checkSignature{2}", packageName, signature, checkSignature));
            s_started = true;

            // On a fresh install isFirstRunAfterInstall2 reads as its default 1, so the first
            // launch clears only that key. From the second launch on, isFirstRunAfterInstall is
            // written as 0, which leaves it untouched during the first run.
            if (PlayerPrefs.GetInt("isFirstRunAfterInstall2", 1) == 1)
            {
                PlayerPrefs.SetInt("isFirstRunAfterInstall2", 0);
                PlayerPrefs.Save();
            }
            else
            {
                PlayerPrefs.SetInt("isFirstRunAfterInstall", 0);
                PlayerPrefs.Save();
            }

            // Application.Quit does not stop execution of this method, so after a mismatch the
            // signature check and the purchase call below still run.
            string retstr_packageName = CallAction_Retstr(ACTION_GET_PACKAGE_NAME);
            if (!retstr_packageName.Equals(packageName))
            {

                Debug.LogError("Package Name Mismatch. Android Package Name : " + retstr_packageName + ", Unity Package Name : " + packageName);
                Application.Quit();
            }

            // With checkSignature false, the signature is not examined at all.
            if (checkSignature && !CheckAppSignature(signature))
            {
                Debug.LogError("Package Signature Mismacth : " + signature);
                Application.Quit();
            }

            CheckIapPurchaseFinish();
        }

        public override bool CheckAppSignature(string signature)
        {
            string channelName = GetChannelName();
            // These channels, and XIAOMI_CPS below, skip the comparison and report success.
            if (channelName == "AMAZON" || channelName == "XIAOMI" || channelName == "MIGU" || channelName == "ALI" || channelName == "WANDOUJIA")
            {
                return true;
            }

            if(channelName == "XIAOMI_CPS")
            {
                return true;
            }

            // The mask depends only on the index, so these 10 bytes are identical on every call.
            byte[] mask = new byte[10];
            for (int i = 0; i < mask.Length; i++)
            {
                mask[i] = (byte)(33 + (96217 * (i + 1)) % 87);
            }

            // The native string is converted to ASCII bytes and altered in place before hashing.
            string str = CallAction_Retstr(ACTION_GET_PACKAGE_RSA_PUB);
            byte[] bytes = Encoding.ASCII.GetBytes(str);

            int bytesLen = bytes.Length;
            // Only even indexes are XORed. j advances once per altered byte and wraps after the
            // tenth, so i=0 uses mask[0], i=18 uses mask[9], and i=20 uses mask[0] again.
            for (int i = 0, j = 0; i < bytesLen; i += 2)
            {
                bytes[i] = (byte)(bytes[i] ^ mask[j]);

                if (++j >= mask.Length)
                    j = 0;
            }

            // The altered bytes are Base64-encoded and passed to CryptUtils.Md5. string.Equals is
            // ordinal and case-sensitive, and a null signature throws here.
            string str2 = CryptUtils.Md5(System.Convert.ToBase64String(bytes));
            if (!signature.Equals(str2))
            {
                // The computed value is logged only when IsFirstRunAfterInstall() returns true.
                if (IsFirstRunAfterInstall())
                    Debug.LogError("APK Signature : " + str2);

                return false;
            }

            return true;
        }



        public override void SetTorvilorNativeAndroidVersion(int version = 2)
        {
            // Only a reply of exactly "Y" writes the flag. Any other reply leaves an earlier
            // stored value in place, and PlayerPrefs.Save is not called here.
            if (CallAction_Retstr(ACTION_SET_ANDROID_NEW_TORVILOR_VERSION, version.ToString()) == "Y")
            {
                PlayerPrefs.SetInt("IsNewTorvilorAndroidNativeVersion", 1);
            }
        }

        public override bool IsUseNewAndroidAdRule()
        {
            // The default 0 means the new rule is off until SetTorvilorNativeAndroidVersion has
            // succeeded once.
            if (PlayerPrefs.GetInt("IsNewTorvilorAndroidNativeVersion", 0) == 1)
                return true;
            else
                return false;
        }

        public override void CheckIapPurchaseFinish()
        {
            CallAction_Void(137);
        }

        public override void CallAction_Void(int actiontype, string param = "")
        {
            // Each call creates and disposes its own AndroidJavaClass handle, so nothing is held
            // between calls.
            using (AndroidJavaClass ajc = new AndroidJavaClass("wj.utils.LBLibraryAndroidUnity"))
            {
                ajc.CallStatic("android_callaction_void", actiontype, param);
            }
        }

        public override void CallAction_Void_Callback(int actiontype, int callbackTag, string param = "", Action<int, string> callbackDelegate = null)
        {
            // The delegate is stored before the native call is made. A later callback request
            // overwrites it, so only the latest delegate is kept.
            lastCallbackDelegate = callbackDelegate;
            using (AndroidJavaClass ajc = new AndroidJavaClass("wj.utils.LBLibraryAndroidUnity"))
            {
                ajc.CallStatic("android_callaction_void_callback", actiontype, callbackTag, param);
            }
        }

        public override string CallAction_Retstr(int actiontype, string param = "")
        {
            string str = "";
            using (AndroidJavaClass ajc = new AndroidJavaClass("wj.utils.LBLibraryAndroidUnity"))
            {
                // The call is synchronous: it returns whatever the Java static method returns.
                str = ajc.CallStatic<string>("android_callaction_retstring", actiontype, param);
            }
            return str;
        }

        public override void InAppPurchase(int callbackTag, string iapId, Action<int, string> callback)
        {
            // When purchases are disabled, the callback is neither stored nor sent to native code.
            if (s_iapDisabled)
            {
                return;
            }

            string parameters = iapId;

            // For HUAWEI, the description and a numeric price from the first product whose
            // productID matches are appended as comma-separated fields. If nothing matches, only
            // the id is sent.
            if (GetChannelName() == "HUAWEI")
            {
                List<object> productInfoList = GetProductInfoList();
                foreach (Dictionary<string, object> product in productInfoList)
                {
                    if ((string)(product["productID"]) == iapId)
                    {
                        parameters += "," + (string)(product["productDescription"]);

                        // Removes every run of characters other than digits, dots and '^'. For
                        // example, "US$1,299.00" becomes "1299.00", and id "gem" is then sent as
                        // "gem,<description>,1299.00".
                        parameters += "," + Regex.Replace((string)(product["productPrice"]), @"[^\d^\.]+", "");

                        break;
                    }
                }
            }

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
            // The file name is the current timestamp plus ".png". The PNG is written before native
            // code is told to register it and open the album, so the file exists when it is
            // registered.
            string path = Path.Combine(CallAction_Retstr(ACTION_GET_SAVE_ALBUM_PATH, folderName), LBUnityHelper.GetSystemYMDHMS() + ".png");
            LBCaptureHelper.SaveTextureToDisk(texture, path);
            CallAction_Void(ACTION_SAVE_COLLECT_IMAGE, path);
            CallAction_Void(ACTION_OPEN_ALBUM);
        }

        public override void SaveLastScreenshotToSystemAlbum(string folderName = "")
        {
            string path = Path.Combine(CallAction_Retstr(ACTION_GET_SAVE_ALBUM_PATH, folderName), LBUnityHelper.GetSystemYMDHMS() + ".png");

            // If the screenshot could not be written, native code is told nothing.
            if (!LBCaptureHelper.SaveLastScreenshot(path))
            {
                return;
            }
            CallAction_Void(ACTION_SAVE_COLLECT_IMAGE, path);
            CallAction_Void(ACTION_OPEN_ALBUM);
        }

        public override void StartBanner()
        {
            if (GetChannelName() == "GOOGLE_PLAY")
            {
                CallAction_Void(ACTION_UNITY_START_BANNER);
            }
        }

        public override void ShowBanner(string adsId, char adSize, int x, int y)
        {
            // Without Start, an error is logged and Unity is asked to quit. The return keeps the
            // banner request from being sent.
            if (!s_started)
            {
                Debug.LogError("WJUtils not started, quiting!");
                Application.Quit();

                return;
            }

            // Eight comma-separated fields: size, x, y, 0, 0, ad id, 0, 0. For example, size '1'
            // at (0, 100) with id "ad" gives "1,0,100,0,0,ad,0,0".
            string param = string.Format("{0},{1},{2},{3},{4},{5},{6},{7}", adSize, x, y, 0, 0, adsId, 0, 0);

            CallAction_Void(ACTION_TOGGLE_AD_API, param);
        }

        public override Vector2 GetBannerRealSize(char adSize)
        {
            // Native code returns the size as a position string, which ParsePositionString turns
            // into a Vector2.
            string strPos = CallAction_Retstr(102, adSize.ToString());
            return LBUnityHelper.ParsePositionString(strPos);
        }

        public override bool IsInterstitialReady()
        {
            // When ads are removed, false is returned without asking native code. Otherwise only a
            // reply of exactly "1" counts as ready.
            if (IsBannerRemoved())
                return false;

            return CallAction_Retstr(ACTION_GET_CHARTBOOST_IS_INTERSTITIAL_READY) == "1";
        }

        public override void ShowInterstitialOnPlayButton()
        {
            // Calls are throttled under the key playClick. isFirstPlay starts at 1, so the first
            // allowed call only clears it; the second allowed call shows the interstitial once,
            // and mIsShowChartboostOnPlayButtonPlayed blocks any repeat.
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
            // On GOOGLE_PLAY, title, message and URL are joined with commas for the native rating
            // action. Every other channel goes through CallRating.
            if (GetChannelName() == "GOOGLE_PLAY")
            {
                StringBuilder param = new StringBuilder(title);
                param.Append(",").Append(msg).Append(",").Append(rateUrl);
                CallAction_Void(ACTION_RATE_STORE, param.ToString());
            }
            else
            {
                CallRating(false, title, msg, rateUrl, false);
            }

        }

        public override string GetDeviceType()
        {
            return CallAction_Retstr(ACTION_GET_DEVICE_TYPE);
        }

        public override string GetPlatformStoreName()
        {
            // The native lookup runs only while the cache is still null.
            if (s_storeName == null)
            {
                s_storeName = CallAction_Retstr(ACTION_GET_GOOGLE_BILLING_STORE_NAME);
            }

            return s_storeName;
        }

        public override string GetChannelName()
        {
            string channelName = base.GetChannelName();

            // TAPTAP is reported as TOUTIAO, so both take the same branch wherever the channel
            // name is compared.
            if (channelName == "TOUTIAO" || channelName == "TAPTAP")
            {
                return "TOUTIAO";
            }

            string manualGeneral = "";
            return manualGeneral;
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
            // Action 105 is tried first. The UUID action is used only when that reply is exactly
            // empty.
            string str = CallAction_Retstr(105);
            if (str == "")
            {
                str = CallAction_Retstr(ACTION_GET_DEVICE_UUID);
            }
            return str;
        }

        override protected void AddLocalNotification(string notifiText, float waitSecond, bool clearAllNotifi = false, string soundFileName = "notifi.mp3")
        {
            // Pipe-separated fields, for example "Hi", 60, true → "Hi|60|1|notifi.mp3".
            string param = string.Format("{0}|{1}|{2}|{3}", notifiText, waitSecond, (clearAllNotifi ? "1" : "0"), soundFileName);
            CallAction_Void(ACTION_ADD_LOCAL_NOTIFICATION, param);
        }

        public override bool IsGetFreeRewardVideoReady(bool removeGetFreeByAdsRemoved = true, string getFreeLockKey = "")
        {
            // When removeGetFreeByAdsRemoved is true, removed ads hide the reward. Otherwise
            // readiness is a native reply of "1" for the given key.
            if (removeGetFreeByAdsRemoved == true && IsBannerRemoved())
            {
                return false;
            }

            return CallAction_Retstr(ACTION_TAPJOY_GET_FREE_REWARD_VIDEO_IS_READY, getFreeLockKey).Equals("1");
        }

        public override void PlayGetFreeRewardVideo(string getFreeLockKey, bool removeThisGetFreeUnlocked = true)
        {
            // The key is recorded before the play request. Unless removeThisGetFreeUnlocked is
            // false, its unlocked state is cleared before the video is requested.
            s_lastWatchGetFreeLockKey = getFreeLockKey;

            if (removeThisGetFreeUnlocked)
            {
                SetGetFreeUnlocked(getFreeLockKey, false);
            }

            CallAction_Void(ACTION_TAPJOY_PLAY_GET_FREE_REWARD_VIDEO, getFreeLockKey);
        }

        public override void SetGDPRAdsConsent(bool consent)
        {
            // Consent is sent as "1" or "0", and only on the GOOGLE_PLAY channel.
            if (GetChannelName() == "GOOGLE_PLAY")
            {
                CallAction_Void(ACTION_SET_GDPR_ADS_CONSENT, (consent ? "1" : "0"));
            }
        }

        public override GDPRConsentStatus GetGDPRAdsConsent()
        {
            // On other channels consent is reported as granted without asking native code.
            if (GetChannelName() == "GOOGLE_PLAY")
            {
                string res = CallAction_Retstr(ACTION_GET_GDPR_ADS_CONSENT);

                // The reply has two characters: "00" and "01" mean not initialized, "10" means no
                // consent, and "11" means consent. Any other reply also falls through to not
                // initialized.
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
            else
            {
                return GDPRConsentStatus.HAS_USER_CONSENT;
            }
        }

        public override void PlayUIImpactFeedback(int type)
        {
            // The type is passed as its decimal text.
            CallAction_Void(ACTION_IOS_IMPACT_FEEDBACK, type.ToString());
        }
    }//End of class
}
