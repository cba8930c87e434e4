/*
 * Bridges Unity game code and a native platform layer. Requests go out as numeric action codes
 * with string parameters through CallAction_Void, CallAction_Void_Callback and CallAction_Retstr,
 * which concrete subclasses implement. Replies come back as one delimited string to
 * Native_Callback, which broadcasts action 56 to scene objects, lets HandleActionCallback raise
 * events, mute or restore audio and record purchases, and hands anything left over to
 * lastCallbackDelegate. Purchase and ad-removal flags persist in PlayerPrefs, while reward-video
 * unlocks live only in an in-memory map. The Instance getter lazily creates the persistent
 * message-handler object and the single concrete instance.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using PlistCS;

namespace TORVILOR
{
    /// <summary>
    /// Abstract base that holds the shared, platform-neutral logic. Platform-specific work is left
    /// to abstract members. Most public methods here only pack their arguments into a string and
    /// forward them with a fixed action code, so the parameter format each one builds must match
    /// what the native side parses.
    /// </summary>
    public abstract class LBNative : INative
    {
        /// <summary>
        /// Backing field for Instance. It is public, so code that assigns it before Instance is
        /// first read also skips creation of the message-handler GameObject.
        /// </summary>
        public static INative _native;

        /// <summary>
        /// Cached handler object, found or created once by Instance and kept alive across scene
        /// loads.
        /// </summary>
        static GameObject messageHandler;
        /// <summary>
        /// Used both to look up an existing handler object by name and to name a newly created one.
        /// </summary>
        const string OBJ_INTERFACE = "_LBLibraryUnity_";

        public const float MIN_PLAYBUTTON_AD_INTERVAL = 1f;

        /// <summary>
        /// Action codes sent to the native side; methods elsewhere in this class also use plain
        /// numeric codes directly.
        /// </summary>
        public const int ACTION_SHOW_TIP = 7;
        public const int ACTION_BUY_PRODUCT = 11;
        public const int ACTION_GET_PACKAGE_NAME = 73;
        public const int ACTION_UNITY_OPEN_HUAWEI_GIFT_CODE = 109;
        public const int ACTION_IAP_CONSUME_ALL = 137;
        public const int ACTION_SHOW_SELECT = 201;
        public const int ACTION_GET_PACKAGE_RSA_PUB = 202;
        public const int ACTION_SET_ANDROID_NEW_TORVILOR_VERSION = 203;
        public const int ACTION_GET_SAVE_ALBUM_PATH = 204;
        public const int ACTION_SAVE_COLLECT_IMAGE = 205;
        public const int ACTION_OPEN_ALBUM = 206;
        public const int ACTION_UNITY_START_BANNER = 207;
        public const int ACTION_TOGGLE_AD_API = 208;
        public const int ACTION_GET_CHARTBOOST_IS_INTERSTITIAL_READY = 209;
        public const int ACTION_RATE_STORE = 210;
        public const int ACTION_GET_DEVICE_TYPE = 211;
        public const int ACTION_GET_GOOGLE_BILLING_STORE_NAME = 212;
        public const int ACTION_GET_CHANNEL_NAME = 213;
        public const int ACTION_GET_DEVICE_INFO_IOS = 214;
        public const int ACTION_GET_DEVICE_INFO_ANDROID = 215;
        public const int ACTION_GET_DEVICE_UUID = 216;
        public const int ACTION_GET_DEVICE_IDFV = 217;
        public const int ACTION_GET_DEVICE_DENSITY = 218;
        public const int ACTION_GET_DEVICE_MODEL = 219;
        public const int ACTION_ADD_LOCAL_NOTIFICATION = 220;
        public const int ACTION_TAPJOY_GET_FREE_REWARD_VIDEO_IS_READY = 221;
        public const int ACTION_TAPJOY_PLAY_GET_FREE_REWARD_VIDEO = 222;
        public const int ACTION_SET_GDPR_ADS_CONSENT = 223;
        public const int ACTION_GET_GDPR_ADS_CONSENT = 224;
        public const int ACTION_IOS_IMPACT_FEEDBACK = 225;


        public event Action OnRealNameAuthenticationSuceess;
        public event Action OnRealNameAuthenticationUIClose;
        /// <summary>
        /// Unlike the events declared around it, these two are settable properties, so assigning
        /// one replaces any earlier handler rather than adding another.
        /// </summary>
        public Action<string> OnSubscription { get; set; }
        public Action<string> OnIapFail { get; set; }
        public event Action<string> OnInAppPurchaseRetrySuccess;
        public event Action OnInterstitialStart;
        public event Action OnInterstitialStop;
        public event Action OnInterstitialFail;
        public event Action OnFeedListStart;
        public event Action OnFeedListStop;
        public event Action<int> OnAdsClick;
        public event Action<string, int> OnGetFreeRewardVideoCallback;
        public event Action<string, int> OnGetFreeRewardVideoClose;
        public event Action<string, int> OnGetFreeRewardVideoStart;
        public event Action OnHuaWeiGiftCodeSuccessed;
        public event Action OnShowGDPRDialog;
        public event Action<bool, string> OnShareResultCallback;

        /// <summary>
        /// Public and true by default, so any successful purchase (action 11) also marks ads
        /// removed and removes the banner.
        /// </summary>
        public bool s_removeAdsByPurchaseAnything = true;

        /// <summary>
        /// Stored as an array because string.Split with StringSplitOptions needs a string[] to
        /// split on a multi-character separator.
        /// </summary>
        protected string[] ACTION_MESSAGE_SEPARATOR = new string[] { "#$#" };

        protected bool s_started = false;
        protected bool s_iapDisabled = false;
        /// <summary>
        /// Null until GetProductInfoList first runs. After that the parsed list is returned on
        /// every call, and nothing in this class resets it.
        /// </summary>
        protected List<object> sProductInfoListCache;

        /// <summary>
        /// Receives any native reply that Native_Callback does not consume, either because it is
        /// not a broadcast or because HandleActionCallback returned false.
        /// </summary>
        protected Action<int, string> lastCallbackDelegate;

        /// <summary>
        /// The key reported with reward-video callbacks 53, 54 and 55, and the key unlocked on
        /// action 53.
        /// </summary>
        protected string s_lastWatchGetFreeLockKey = string.Empty;
        /// <summary>
        /// Not saved anywhere, so every unlock is lost when the app restarts; a missing key reads
        /// as locked.
        /// </summary>
        protected Dictionary<string, bool> s_getFreeUnlockedMap = new Dictionary<string, bool>();//有就是解锁 没有就是锁住

        protected bool s_adIsVisible = false;

        //是否显示了首次游戏后弹窗（主页或者游戏场景） 必须播放了Chartboost的广告才算显示了
        protected bool mIsShowChartboostOnPlayButtonPlayed = false;

        /// <summary>
        /// Lazy accessor. On first read it ensures the handler GameObject exists, then creates the
        /// concrete native object. Later reads return the cached object unchanged.
        /// </summary>
        public static INative Instance
        {
            get
            {
                if (_native == null)
                {
                    if (messageHandler == null)
                        messageHandler = GameObject.Find(OBJ_INTERFACE);

                    if (messageHandler == null)
                    {
                        // Created only when no object with that name is in the scene; the new
                        // object carries LBNativeCallUnityMessageHandler.
                        messageHandler = new GameObject(OBJ_INTERFACE).AddComponent<LBNativeCallUnityMessageHandler>().gameObject;
                    }

                    // Keeps the handler across scene loads so native messages still find a
                    // receiver after a scene change.
                    if (messageHandler != null)
                        GameObject.DontDestroyOnLoad(messageHandler);

                    // The concrete type is fixed here; every platform gets LBNative_Android unless
                    // _native was assigned beforehand.
                    _native = new LBNative_Android();
                }
                return _native;
            }
        }

        #region 一些native固化的接口
        /**************************native抽象接口************************/
        public abstract bool CheckAppSignature(string signature);
        public abstract void SetTorvilorNativeAndroidVersion(int version = 2);
        public abstract bool IsUseNewAndroidAdRule();
        public abstract void CheckIapPurchaseFinish();
        public abstract void CallAction_Void(int actiontype, string param = "");
        public abstract void CallAction_Void_Callback(int actiontype, int callbackTag, string param = "", Action<int, string> callbackDelegate = null);
        public abstract string CallAction_Retstr(int actiontype, string param = "");
        public abstract void InAppPurchase(int callbackTag, string iapId, Action<int, string> callback);
        public abstract void SaveTextureToSystemAlbum(Texture2D texture, string folderName = "");
        public abstract void SaveLastScreenshotToSystemAlbum(string folderName = "");
        public abstract void StartBanner();
        public abstract void ShowBanner(string adsId, char adSize, int x, int y);
        public abstract Vector2 GetBannerRealSize(char adSize);
        public abstract void ShowInterstitialOnPlayButton();
        public abstract void FirstTimeRating(string title, string msg, string rateUrl);
        public abstract string GetPlatformStoreName();
        /// <summary>
        /// Virtual so a subclass can supply the channel differently; the base asks the native side
        /// with ACTION_GET_CHANNEL_NAME.
        /// </summary>
        public virtual string GetChannelName()
        {
            return CallAction_Retstr(ACTION_GET_CHANNEL_NAME);
        }
        public abstract string GetDeviceOSFullname();
        protected abstract void AddLocalNotification(string notifiText, float waitSecond, bool clearAllNotifi = false, string soundFileName = "notifi.mp3");
        //激励视频   
        public abstract bool IsGetFreeRewardVideoReady(bool removeGetFreeByAdsRemoved = true, string getFreeLockKey = "");
        public abstract void PlayGetFreeRewardVideo(string getFreeLockKey, bool removeThisGetFreeUnlocked = true);
        #endregion

        #region 各种消息和回调接口

        /// <summary>
        /// Must run once per launch to set s_started and advance the first-run flags that
        /// IsFirstRunAfterInstall reads.
        /// </summary>
        public virtual void Start(string packageName, string signature, bool checkSignature = true)
        {
            Debug.Log(String.Format("LBNative_Editor:Start>packageName:{0} signature{1} checkSignature{2}", packageName, signature, checkSignature));

            s_started = true;

            //判断是否第一次安装运行程序
            int isfirstrun = PlayerPrefs.GetInt("isFirstRunAfterInstall2", 1);
            // Two keys are used. On the very first launch only the second key flips to 0, so the
            // key read by IsFirstRunAfterInstall stays at its default 1 for that whole session. On
            // each later launch it is set to 0.
            if (isfirstrun == 1)
            {
                PlayerPrefs.SetInt("isFirstRunAfterInstall2", 0);
                PlayerPrefs.Save();
            }
            else
            {
                PlayerPrefs.SetInt("isFirstRunAfterInstall", 0);
                PlayerPrefs.Save();
            }
        }

        //判断是否第一次安装运行程序
        public virtual bool IsFirstRunAfterInstall()
        {
            // Returns true until Start has run on a second launch. For example, during the first
            // session after install the key was never written, so the default 1 is returned.
            int isfirstrun = PlayerPrefs.GetInt("isFirstRunAfterInstall", 1);
            return (isfirstrun == 1);
        }

        //打开网址
        public virtual void OpenURL(String url, bool openInApp = false)
        {
            Application.OpenURL(url);
        }

        //发送Email
        public virtual void SendEMail(String toAddress, String subject, String content = "", String attachment = "")
        {
            // Produces "to|subject|content|attachment" with empty fields kept, for example
            // "a@b|Hi||" when content and attachment are omitted. Pipes inside any field are not
            // escaped.
            StringBuilder finalParam = new StringBuilder(toAddress);    //idUrl
            finalParam.Append('|').Append(subject).Append('|').Append(content).Append('|').Append(attachment);
            CallAction_Void(2, finalParam.ToString());
        }

        /// <summary>
        /// Passes a caller-built string straight through, so the caller must use the same
        /// pipe-joined field order as the overload above.
        /// </summary>
        public virtual void SendEMail(string allInOne)
        {
            CallAction_Void(2, allInOne);
        }

        //facebook上传照片
        public virtual void FacebookUploadPhoto(String photoFileName, String description = "", String facebookId = "")
        {
            // The id comes first here, then file name and description, which differs from the
            // argument order of this method.
            StringBuilder finalParam = new StringBuilder(facebookId);    //idUrl
            finalParam.Append('|').Append(photoFileName).Append('|').Append(description);
            CallAction_Void(8, finalParam.ToString());
        }

        //facebook分享照片
        public virtual void SharePhoto(string photoFileName, string description, string facebookId)
        {
            this.FacebookUploadPhoto(photoFileName, description, facebookId);
        }

        //丰富分享照片，能分享带图片 URL 文本 话题的文本到facebook，messenger，line，twitter
        public virtual void RichSharePhoto(string photoFileName, string description, string URL, string hashTag)
        {
            //params="photoFileName"+"|"+"description"+"|"+"URL"+"|"+"hashTag"
            CallAction_Void(125, string.Format("{0}|{1}|{2}|{3}", photoFileName, description, URL, hashTag));
        }

        //取得App版本号
        public virtual string GetThisAppVerName()
        {
            return Application.version;
        }

        public void Broadcast(string funcName)
        {
            // Scans every active GameObject in loaded scenes on each call, so the cost grows with
            // scene size. DontRequireReceiver lets objects without a matching method be skipped
            // without an error.
            GameObject[] gos = (UnityEngine.Object.FindObjectsOfType(typeof(GameObject)) as GameObject[]);
            for (int j = 0, count = gos.Length; j < count; j++)
            {
                gos[j].SendMessage(funcName, SendMessageOptions.DontRequireReceiver);
            }
        }

        public void Broadcast(string funcName, object param)
        {
            GameObject[] gos = (UnityEngine.Object.FindObjectsOfType(typeof(GameObject)) as GameObject[]);
            for (int j = 0, count = gos.Length; j < count; j++)
            {
                gos[j].SendMessage(funcName, param, SendMessageOptions.DontRequireReceiver);
            }
        }

        /// <summary>
        /// 所有Native回调的逻辑处理
        /// </summary>
        /// <param name="param"></param>
        public virtual void Native_Callback(string param)
        {
            string[] array = param.Split(ACTION_MESSAGE_SEPARATOR, StringSplitOptions.None);

            // Any other part count is dropped silently, including a result that itself contains
            // "#$#".
            if (array.Length != 3)
                return;

            // int.Parse throws FormatException if the tag or action part is not a plain integer,
            // so a malformed reply escapes this method as an exception.
            int callbackTag = int.Parse(array[0]);
            string resultString = array[1];
            int action = int.Parse(array[2]);

            // Action 56 carries "MethodName,argument" in the result. For example, "OnReward,3"
            // broadcasts OnReward with the string "3" to every active GameObject.
            if (action == 56)
            {
                int ix = resultString.IndexOf(',');
                // With no comma there is no method name to call, so the message is ignored.
                if (ix < 0)
                    return;

                string funcName = resultString.Substring(0, ix);

                // Takes everything after the first comma, so later commas stay inside the argument
                // and a trailing comma yields an empty string.
                string funcParam = resultString.Substring(ix + 1, resultString.Length - ix - 1);
                Broadcast(funcName, funcParam);

                return;
            }
            //添加处理功能
            if (HandleActionCallback(callbackTag, resultString, action))
                return;

            // Reached only when HandleActionCallback returns false; with no delegate set, the
            // reply is discarded.
            if (lastCallbackDelegate != null)
            {
                lastCallbackDelegate(callbackTag, resultString);
            }
        }


        /// <summary>
        /// 所有Native的回调
        /// </summary>
        /// <param name="tag"></param>
        /// <param name="value"></param>
        /// <param name="action"></param>
        /// <returns></returns>
        public virtual bool HandleActionCallback(int tag, string value, int action)
        {
            // Returning true marks the reply as consumed. False lets Native_Callback forward it to
            // lastCallbackDelegate. Unknown codes fall to the final false.
            switch (action)
            {
                case 8002:
                    if (OnRealNameAuthenticationSuceess != null)
                        OnRealNameAuthenticationSuceess();
                    return true;
                case 8003:
                    if (OnRealNameAuthenticationUIClose != null)
                        OnRealNameAuthenticationUIClose();
                    return true;
                //NEWRULE典型app种子包横幅广告回调
                case 7002:
                    if (OnFeedListStart != null)
                        OnFeedListStart();
                    return true;
                case 7003:
                    if (OnFeedListStop != null)
                        OnFeedListStop();
                    return true;

                // 开始播放插屏视频
                case 119:
                    // Silences all Unity audio while the native ad plays; actions 54 and 94 do the
                    // same.
                    AudioListener.volume = 0;
                    if (OnInterstitialStart != null)
                        OnInterstitialStart();
                    return true;
                // 插屏视频结束
                case 120:
                    // Audio is restored to 1 only when the game's own mute setting is off, so a
                    // muted player stays muted after the ad; actions 55 and 95 follow the same
                    // rule.
                    if (!WJSound2D.Mute)
                        AudioListener.volume = 1;
                    if (OnInterstitialStop != null)
                        OnInterstitialStop();
                    return true;
                // 插屏视频未播出
                case 121:
                    if (OnInterstitialFail != null)
                        OnInterstitialFail();
                    return true;
                //广告被点击，双击广告按钮也会回调 box=1首屏 box=2礼物 box=3收集
                case 122:
                    // The value is the ad box number; int.Parse throws if the native side sends
                    // anything non-numeric.
                    if (OnAdsClick != null)
                        OnAdsClick(int.Parse(value));
                    return true;
#region 激励视频相关回调
                case 53://广告播放完毕
                    // The unlock is recorded before listeners run, so a handler that calls
                    // IsGetFreeUnlocked with the key it receives already sees true.
                    SetGetFreeUnlocked(s_lastWatchGetFreeLockKey, true);
                    if (OnGetFreeRewardVideoCallback != null)
                        OnGetFreeRewardVideoCallback(s_lastWatchGetFreeLockKey, tag);
                    return true;
                case 54:
                    //成功播放视频后回调
                    AudioListener.volume = 0;
                    if (OnGetFreeRewardVideoStart != null)
                        OnGetFreeRewardVideoStart(s_lastWatchGetFreeLockKey, tag);
                    return true;
                case 55: //视频播放关闭 退出视频
                    if (!WJSound2D.Mute)
                        AudioListener.volume = 1;
                    if (OnGetFreeRewardVideoClose != null)
                        OnGetFreeRewardVideoClose(s_lastWatchGetFreeLockKey, tag);
                    return true;
#endregion
                case 68:
                    if (WJApplication.AppInstance != null)
                        WJApplication.AppInstance.OnMoreGameEvent(WJApplication.MoreGameEvent.Show);
                    return true;
                case 69:
                    if (WJApplication.AppInstance != null)
                        WJApplication.AppInstance.OnMoreGameEvent(WJApplication.MoreGameEvent.Close);
                    return true;
                case 70:
                    if (WJApplication.AppInstance != null)
                        WJApplication.AppInstance.OnMoreGameEvent(WJApplication.MoreGameEvent.Selected);
                    return true;
                case 74:
                    return true;
                case 11:
                    // The purchased product id comes in the value and is saved as its own
                    // PlayerPrefs key.
                    SetInAppPurchased(value, true);
                    if (s_removeAdsByPurchaseAnything)
                    {
                        SetBannerRemoved(true);
                        RemoveBanner();

                    }
                    // With no pending purchase delegate, a success is treated as a retried earlier
                    // purchase and goes to OnInAppPurchaseRetrySuccess when someone listens.
                    if (lastCallbackDelegate == null && action == 11)
                    {
                        if (OnInAppPurchaseRetrySuccess != null)
                        {
                            OnInAppPurchaseRetrySuccess(value);
                            return true;
                        }
                    }
                    // Otherwise the success is left unconsumed so Native_Callback passes it to
                    // lastCallbackDelegate.
                    return false;
                case 129:
                    if (OnIapFail != null)
                        OnIapFail(value);
                    return true;
                case 127:
                    if (OnSubscription != null)
                        OnSubscription(value);
                    return true;
                case 16:
                    // The native side can end the app through action 16.
                    Application.Quit();
                    return true;
                case 94:
                    AudioListener.volume = 0;
                    return true;
                case 95:
                    if (!WJSound2D.Mute)
                        AudioListener.volume = 1;
                    return true;
                case ACTION_UNITY_OPEN_HUAWEI_GIFT_CODE:
                    if (OnHuaWeiGiftCodeSuccessed != null)
                        OnHuaWeiGiftCodeSuccessed();
                    return true;
                case 131:
                    if (OnShowGDPRDialog != null)
                        OnShowGDPRDialog();
                    return true;
            }
            return false;
        }
        #endregion

        #region 内购相关接口

        public virtual void CheckSubscriptionActive()
        {
            CallAction_Void(128, "");
        }

        /// <summary>
        /// Marked Obsolete with error set to true, so any call site fails to compile. When it is
        /// reached, it does nothing while IAP is disabled.
        /// </summary>
        [Obsolete("苹果内购的Restore功能，安卓不支持\tHCG的内购使用第三方收据验证，已重新用IapManager.cs进行封装，不使用这个Action进行调用", true)]
        public virtual void InAppRestore(int callbackTag, System.Action<int, string> callback)
        {
            if (s_iapDisabled)
                return;

            CallAction_Void_Callback(37, callbackTag, "", callback);
        }

        /// <summary>
        /// The product id is used directly as the PlayerPrefs key, holding 1 or 0, and is saved
        /// immediately so it survives a crash.
        /// </summary>
        public void SetInAppPurchased(string iapId, bool purchased)
        {
            PlayerPrefs.SetInt(iapId, purchased ? 1 : 0);
            PlayerPrefs.Save();
        }

        /// <summary>
        /// When IAP is disabled every product counts as bought. Otherwise the all-in-one id, if
        /// given, is checked first and unlocks everything. For example, IsInAppPurchased("level2",
        /// "unlockall") is true when either key holds 1.
        /// </summary>
        public bool IsInAppPurchased(string iapId, string iapAllId = null)
        {
            if (s_iapDisabled)
                return true;

            if (iapAllId != null && IsInAppPurchased(iapAllId))
                return true;

            return PlayerPrefs.GetInt(iapId, 0) == 1;
        }

        public void SetIapDisabled(bool disabled)
        {
            s_iapDisabled = disabled;
        }

        public bool IsIapDisabled()
        {
            return s_iapDisabled;
        }

        #endregion

        #region 原生对接接口
        /**************************native对接接口************************/
        //单机读取数据store目录下的productInfo.plist文件：从此类中直接读取
        private string GetCachesFolderPath(string folder = "")
        {
            // Thin alias; both names resolve to the same writable folder under persistentDataPath.
            return GetWritableFolderPath(folder);
        }

        // 保存系统库信息
        private string GetWritableFolderPath(string folder = "")
        {
            // Creates the folder on first use, so calling this has a file-system side effect even
            // when only a path is wanted.
            string path = Application.persistentDataPath + "/" + folder;
            if (!System.IO.Directory.Exists(path))
                System.IO.Directory.CreateDirectory(path);

            return path;
        }

        public List<object> GetProductInfoList()
        {
            // Served from cache after the first successful load, so file changes made later in the
            // session are not picked up.
            if (sProductInfoListCache != null)
                return sProductInfoListCache;

            // Lookup order is Data/Raw/store under the writable folder, then store under it, then
            // the copy bundled in streaming assets. The first file found wins.
            string path = this.GetCachesFolderPath("") + "Data/Raw/store/productInfo.plist";
            // 单机判断store替换目录是否有productInfo.plist文件
            string path2 = GetCachesFolderPath("") + "/store/productInfo.plist";
            string path3 = Application.streamingAssetsPath + "/store/productInfo.plist";

            // 优先使用更新中的
            if (System.IO.File.Exists(path))
            {
                // The plist root must be an array; any other root type makes this cast throw
                // InvalidCastException.
                sProductInfoListCache = (List<object>)Plist.readPlist(path);
            }
            else
            {
                if (System.IO.File.Exists(path2))
                {
                    sProductInfoListCache = (List<object>)Plist.readPlist(path2);
                }
                else
                {
                    // 默认原始配置
                    String str = LBUnityHelper.ReadFileAllText(path3);
                    // The bundled copy is read as text through LBUnityHelper and then parsed from
                    // its UTF-8 bytes, with no existence check beforehand.
                    sProductInfoListCache = (List<object>)Plist.readPlist(Encoding.UTF8.GetBytes(str));
                }
            }
            return sProductInfoListCache;
        }

        /// 消息框 titleAndMessage使用 '|' 作为分隔
        public virtual void ShowMessageBox(String titleAndMessage)
        {
            // Sends tag -1 and no delegate, so no reply is routed back to the caller.
            this.CallAction_Void_Callback(ACTION_SHOW_TIP, -1, titleAndMessage, null);
        }

        /// 消息框（分别指定标题和信息）
        public void ShowMessageBox(String title, String message)
        {
            // Joins with a single pipe, so a pipe inside the title moves the split point.
            this.ShowMessageBox(title + '|' + message);
        }

        // 显示一个消息框，参数titleAndMessage里面用|分开，弹出一个yes/no的对话框
        public virtual void ShowMessageBoxYesNo(String titleAndMessage, int callbackTag, Action<int, String> callback)
        {
        }

        // 显示一个消息框
        public void ShowMessageBoxYesNo(String title, String message, int callbackTag, Action<int, String> callback)
        {
            // Forwards to the virtual overload, which is empty in this base class. The callback is
            // never invoked unless a subclass overrides it.
            this.ShowMessageBoxYesNo(title + '|' + message, callbackTag, callback);
        }

        public virtual void HideBanner()
        {
            this.CallAction_Void(13, "");
        }

        public virtual void RemoveBanner()
        {
            CallAction_Void(35);
        }

        public bool IsBannerVisible()
        {
            String retStr = CallAction_Retstr(36);
            // The native side answers "Y" for visible; any other string counts as hidden.
            return retStr.Equals("Y");
        }

        public bool IsBannerReallyVisible()
        {
            return CallAction_Retstr(57).Equals("Y");
        }


        /**是否已经移除广告 **/
        public bool IsBannerRemoved()
        {
            // Read by the shared key also written from the purchase callback when
            // s_removeAdsByPurchaseAnything is set.
            int din = PlayerPrefs.GetInt("isRemovedAds", 0);
            return din == 1 ? true : false;
        }

        public void SetBannerRemoved(bool value)
        {
            // Saved at once so that ad removal persists across launches.
            PlayerPrefs.SetInt("isRemovedAds", value ? 1 : 0);
            PlayerPrefs.Save();
        }

        // UI Interstitial
        // 全屏广告位初始化与预加载
        [Obsolete("废弃 早期的全屏广告", true)]
        public virtual void PrepareAdsFullScreen(String interstitialId)
        {
            CallAction_Void(41, interstitialId);
        }

        // 全屏广告展示
        // 基于最新的聚合广告对接流程，此接口弃用，统一使用ShowInterstitial(int)自主指定插屏广告位置
        [Obsolete("废弃 早期的全屏广告", true)]
        public virtual void ShowAdsFullScreen()
        {
            CallAction_Void(42);
        }

        public virtual bool IsInterstitialReady()
        {
            // The base always reports ready; subclasses decide whether to ask the native side.
            return true;
        }

        /// <summary>
        /// 新的插屏广告接口，按指定的广告位位置展示插屏广告
        /// </summary>
        /// <param name="location"></param>
        public virtual void ShowInterstitial(InterstitialLocation location)
        {
            // The enum is sent as its integer value in decimal text.
            CallAction_Void(31, ((int)location).ToString());
        }


        /// <summary>
        /// 废弃:Chartboost广告家长控制弹窗选择结果
        /// </summary>
        /// <param name="didPass"></param>
        [Obsolete("废弃 iOS Chartboost广告家长控制弹窗选择结果")]
        public virtual void ChartboostParentControlPass(bool didPass)
        {
            CallAction_Void(82, didPass ? "1" : "0");
        }

        /// <summary>
        /// 弃用:国内安卓展示交叉推广广告，已废弃
        /// </summary>
        [Obsolete("弃用:国内安卓展示交叉推广广告，已废弃", true)]
        public virtual void ShowTorvilorCrossInterstitial()
        {
            CallAction_Void(135, "");
        }

        /***********新广告接口************/
        /// <summary>
        /// 获得当前展示广告位的BestId信息
        /// </summary>
        /// <returns></returns>
        public string GetNativeAdInfo()
        {
            return CallAction_Retstr(3006);
        }

        /// <summary>
        /// 展示横幅图标广告
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        public virtual void ShowFeedList(float x, float y, float width, float height)
        {
            // Invariant culture keeps the decimal point a period in every locale. For example,
            // (10, 20.5, 300, 50) becomes "10.00|||20.50|||300.00|||50.00".
            string finalParam = x.ToString("0.00", CultureInfo.InvariantCulture) + "|||" +
                     y.ToString("0.00", CultureInfo.InvariantCulture) + "|||" +
                     width.ToString("0.00", CultureInfo.InvariantCulture) + "|||" +
                     height.ToString("0.00", CultureInfo.InvariantCulture);
            CallAction_Void(139, finalParam);
        }

        /// <summary>
        /// 隐藏横幅图标广告
        /// </summary>
        public virtual void HideFeedList()
        {
            CallAction_Void(140);
        }

        /// <summary>
        /// 手动设置start刷新广告
        /// </summary>
        public virtual void StartFeedList()
        {
            CallAction_Void(7004);
        }


        //------------------------浮动广告位-------------------begin

        /// <summary>
        /// 展示浮动广告牌
        /// </summary>
        public virtual void ShowFloatAds(float x, float y)
        {
            // A comma separates x and y, so invariant formatting is needed to keep a comma decimal
            // separator from splitting a number. For example, (1.5, 2) gives "1.50,2.00".
            string finalParam = x.ToString("0.00", CultureInfo.InvariantCulture) + ',' + y.ToString("0.00", CultureInfo.InvariantCulture);
            CallAction_Void(7021, finalParam);
        }

        /// <summary>
        /// 隐藏浮动广告牌
        /// </summary>
        public virtual void HideFloaterAds()
        {
            CallAction_Void(7022, "");
        }

        //------------------------浮动广告位-------------------end

        // 进行版本评级或者一个空消息框做下次提示评级的记录
        // prompt 是否需要弹出评级询问框
        // bnewVersionRateAgain是否在新版本上覆盖评价的功能
        protected virtual void CallRating(bool prompt, String title, String msg, String rateUrl, bool bnewVersionRateAgain)
        {
            // Code 23 asks the player now; code 22 only records the prompt for a later time.
            int actionId = prompt ? 23 : 22;
            StringBuilder finalParam = new StringBuilder(title);
            // Fields are comma-joined without escaping, so a comma inside the title, message or
            // URL becomes an extra separator. The last field is "1" or "0".
            finalParam.Append(',').Append(msg).Append(',').Append(rateUrl).Append(',').Append(bnewVersionRateAgain ? "1" : "0");
            CallAction_Void(actionId, finalParam.ToString());
        }

        // 添加游戏启动后做首次提示说明
        public virtual void CheckRatingOnStartup(String title, String msg, String rateUrl, bool bnewVersionRateAgain)
        {
            CallRating(false, title, msg, rateUrl, bnewVersionRateAgain);
        }

        // 提示评级操作，
        public virtual void PromptForRating(String title, String msg, String rateUrl, bool bnewVersionRateAgain)
        {
            CallRating(true, title, msg, rateUrl, bnewVersionRateAgain);
        }
        [Obsolete("弃用:iOS打开评价弹窗的家长控制开关，已废弃", true)]
        public virtual void SetRateClickCallbackEnabled(bool enabled)
        {
            CallAction_Void(86, enabled ? "1" : "0");
        }

        /**********添加DoRating废弃接口适配Extension的Rating_Android**********/
        // 已经确认进行打星后，对应原生调用进行游戏内评价打开URL操作（内部自动进行游戏打勾已经评价判断）
        [System.Obsolete("弃用://iOS在评价弹窗的家长控制中选择继续进行评价，已废弃", true)]
        public virtual void RateDoRating(string rateUrl)
        {
            CallAction_Void(88, ",," + rateUrl);
        }

        #region 使用platfrom 的Marketing 市场相关接口 搬迁 从wjapplcation类中转移过来
        //市场开关
        public delegate void RateClickedCallbackDelegate();
        /// <summary>
        /// 支持ShowARCamera之后展示图1的视差效果
        /// </summary>
        /// <param name="callbackTag">消息tag</param>
        /// <param name="topFileName">图1名称</param>
        /// <param name="topTouchAble">图1是否可以响应点击操作</param>
        /// <param name="topFullscreen">图1是否全屏</param>
        /// <param name="bgTouchAble">图2是否可以响应点击操作</param>
        /// <param name="bgFullscreen">图2是否全屏</param>
        /// <param name="callback">消息回调</param>
        /// <param name="cameraFrame">图1视差边界预留</param>
        /// <param name="otherParams">其他参数</param>
        public virtual void ShowARCamera(
                int callbackTag,
                string topFileName,
                bool topTouchAble = true,
                bool topFullscreen = false,
                bool bgTouchAble = false,
                bool bgFullscreen = false,
                Action<int, String> callback = null,
                bool cameraFrame = false,
        string otherParams = "")
        {
            // Builds seven pipe-separated fields in a fixed order, booleans as 1 or 0. For
            // example, defaults with "top.png" give "top.png|1|0|0|0|0|".
            StringBuilder finalParam = new StringBuilder(topFileName);    //idUrl
            finalParam.Append('|').Append(topTouchAble ? "1" : "0")
                    .Append('|').Append(topFullscreen ? "1" : "0")
                    .Append('|').Append(bgTouchAble ? "1" : "0")
                    .Append('|').Append(bgFullscreen ? "1" : "0")
                    .Append('|').Append(cameraFrame ? "1" : "0")
                    .Append('|').Append(otherParams);
            CallAction_Void_Callback(30, callbackTag, finalParam.ToString(), callback);
        }

        /// <summary>
        /// 取设备类型
        /// <para> 获取设备类型，目前Native侧只实现针对不同IPhone和不同IPad进行设备类型输出，安卓暂未实现</para>
        /// </summary>
        /// <returns></returns>
        public virtual string GetDeviceType()
        {
            return "unknown";
        }

        public bool IsIPhone()
        {
            return false;
        }

        public bool IsIPad()
        {
            return false;
        }

        //************仅国内安卓渠道直接使用安卓代码进行判断************
        public bool IsAndroidNotchSupport()
        {
            // The cast avoids integer division. For example, 1080x2340 gives 0.4615, below 9/16
            // (0.5625), so the result is true; 1080x1920 is exactly 0.5625, so it is false; any
            // landscape size is false.
            float aspectRatio = (float)Screen.width / Screen.height;
            float OriginalROW = 9f / 16f;
            return (aspectRatio < OriginalROW);
        }


        public bool IsIphoneXSeries()
        {
            return false;
        }

        public bool IsIPhone5()
        {
            return false;
        }

        public bool IsIosLowPerformanceDevice()
        {
            return false;
        }

        public bool IsIosLowPerformanceDeviceIPad2()
        {
            return false;
        }

        public bool IsIosLowPerformanceDeviceIPad2Mini1()
        {
            return false;
        }

        public float getIOSDisplayScaleTimes()
        {
            return 1.0f;
        }

        public bool IsIosRetina()
        {
            return false;
        }

        public float GetDeviceOSVersion()
        {
            return 0;
        }

        /// <summary>
        /// Asks the native side each time; nothing is cached.
        /// </summary>
        public string GetPackageName()
        {
            return CallAction_Retstr(ACTION_GET_PACKAGE_NAME);
        }

        public virtual string GetCompassBIStyleDeviceType()
        {
            return "";
        }

        public virtual string GetDeviceUID()
        {
            // Uses Unity's device identifier directly instead of asking the native side.
            return SystemInfo.deviceUniqueIdentifier;
        }

        public virtual bool HasIDFA()
        {
            return false;
        }
        #endregion

        //本地推送
        public virtual void RegisterNotification()
        {
            CallAction_Void(123, "");
        }

        public virtual void ClearAllLocalNotifications()
        {
            CallAction_Void(49, "");
        }


        string getRandomString(string str)
        {
            string[] arr = str.Split(new string[] { "|||" }, StringSplitOptions.None);

            // Random.Range with int bounds excludes the upper bound, so each "|||"-separated
            // choice is equally likely. A string with no separator is returned whole.
            return arr[UnityEngine.Random.Range(0, arr.Length)];
        }

        /**
        定期添加本地推送
        明日22点（6点到22点之间调用时为24小时后）推送
        之后隔天12点推送三次
        之后隔天18点推送三次
        **/
        public void AddCommonLocalNotifications( String morrowMsg , String day357Msg, String day468Msg )
        {

            //明日推送
            DateTime now;
            int dtSeconds2 = 0;
            now = System.DateTime.Now;

            // Calls from 06:00 through 22:59 schedule exactly 24 hours ahead. Later calls target
            // 22:00 the next day; earlier calls target 22:00 today.
            if (now.Hour >= 6 && now.Hour <= 22)
            {
                //弹出明日信息
                AddLocalNotification( getRandomString(morrowMsg), 1*24*3600 );
            }
            else if (now.Hour > 22)
            {
                //弹出明日信息
                dtSeconds2 = (int)(new DateTime(now.Year, now.Month, now.Day, 22, 0, 0).AddDays(1) - now).TotalSeconds;
                // For example, at 23:30 the target is 22:00 tomorrow, 22.5 hours away, so 81000
                // seconds.
                AddLocalNotification( getRandomString(morrowMsg), dtSeconds2 );
            }
            else
            {
                // For example, at 03:00 the target is 22:00 today, 19 hours away, so 68400
                // seconds.
                dtSeconds2 = (int)(new DateTime(now.Year, now.Month, now.Day, 22, 0, 0) - now).TotalSeconds;
                AddLocalNotification( getRandomString(morrowMsg), dtSeconds2 );
            }


            //hour12 357
            for (int i = 2; i <= 6; i += 2)
            {
                if (now.Hour < 6)
                {
                    dtSeconds2 = (int)(new DateTime(now.Year, now.Month, now.Day, 12, 0, 0).AddDays(i-1) - now).TotalSeconds;
                    AddLocalNotification( getRandomString(day357Msg), dtSeconds2 );
                }
                else
                {
                    dtSeconds2 = (int)(new DateTime(now.Year, now.Month, now.Day, 12, 0, 0).AddDays(i) - now).TotalSeconds;
                    AddLocalNotification( getRandomString(day357Msg), dtSeconds2 );
                }
            }

            //hour18 468 
            for (int i = 3; i <= 7; i += 2)
            {
                if (now.Hour < 6)
                {
                    dtSeconds2 = (int)(new DateTime(now.Year, now.Month, now.Day, 18, 0, 0).AddDays(i - 1) - now).TotalSeconds;
                    AddLocalNotification( getRandomString(day468Msg), dtSeconds2 );
                }
                else
                {
                    dtSeconds2 = (int)(new DateTime(now.Year, now.Month, now.Day, 18, 0, 0).AddDays(i) - now).TotalSeconds;
                    AddLocalNotification( getRandomString(day468Msg), dtSeconds2 );
                }
            }
        }

        //game center相关的操作=============================================================================================
        // 登录 game center 帐户
        public virtual void GameCenterLogin()
        {
            CallAction_Void(58);
        }

        // 显示 leader board
        public virtual void GameCenterShowLeaderBoard()
        {
            CallAction_Void(59);
        }

        // 显示 achievement
        public virtual void GameCenterShowAchievement()
        {
            CallAction_Void(60);
        }

        // 提交Score
        public virtual void GameCenterSubmitScore(long score, string category)
        {
            // The long is written with no decimals, then a comma and the category, for example
            // "1500,board1".
            CallAction_Void(61, score + "," + category);
        }

        // 提交体验奖杯
        public virtual void GameCenterSubmitAchievement(float percent, string achievement)
        {
            // Formats two decimals in invariant culture so the comma stays the only separator. For
            // example, 0.5 and "ach1" give "0.50,ach1".
            CallAction_Void(62, String.Format(CultureInfo.InvariantCulture, "{0:F2},{1}", percent, achievement));
        }
        /**最新的激励视频相关接口**/

        public bool IsGetFreeUnlocked(string getFreeLockKey)
        {
            bool result;
            // Returns the stored value, so a key explicitly set to false reads the same as a key
            // never set.
            if (s_getFreeUnlockedMap.TryGetValue(getFreeLockKey, out result))
            {
                return result;
            }
            return false;

        }

        public void SetGetFreeUnlocked(string getFreeLockKey, bool value)
        {
            // Overwrites any earlier value for the key; action 53 calls this with true for the
            // last watched key.
            s_getFreeUnlockedMap[getFreeLockKey] = value;
        }

        public void ClearGetFreeUnlocked()
        {
            // Locks every reward key again for the rest of the session.
            s_getFreeUnlockedMap.Clear();
        }

        public string GetLastRewardVideoLockKey()
        {
            return s_lastWatchGetFreeLockKey;
        }

        // 显示推荐应用
        public void ShowAwardDialog(string thisAppId, string url)
        {
            CallAction_Void(29, thisAppId + "|" + url);
        }

        // 封装需要家长控制才能打开的Award弹窗
        public void ShowForParentDialog(string thisAppId, string url)
        {
            CallAction_Void(63, thisAppId + "|" + url);
        }

        // 判断是否可以上网
        public bool IsNetworkAvailable()
        {
            // Reports only that a network route exists, not that a server can be reached.
            return Application.internetReachability != NetworkReachability.NotReachable;
        }

        // 判断是否是wifi上网
        public bool IsWifiNetworkAvailable()
        {
            // Unity reports local-area reachability for Wi-Fi or cable, so a wired connection also
            // returns true.
            return Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork;
        }

        //Umeng事件===============================================
        [Obsolete("弃用: 早期项目发送友盟事件的接口 游戏内事件不再使用友盟记录", true)]
        public virtual void UmengEvent(String eventId, params String[] values)
        {
            // Joins the id and each value with commas. For example, ("lvl", "3", "win") gives
            // "lvl,3,win". The attribute makes any call a compile error.
            String finalVals = eventId;
            for (int i = 0; i < values.Length; i++)
            {
                finalVals += "," + values[i];
            }
            CallAction_Void(43, finalVals);
        }

        //华为相关================================================

        //华为游戏运营活动创建的卡券活动兑换码界面
        public virtual void OpenHuaWeiGiftCode()
        {
            CallAction_Void(108);
        }
        //华为配置SignIn Button和Gift Center Button放置在工程文件上节点
        public void ShowHuaweiSignInButton()
        {
            CallAction_Void(115);
        }

        public void HideHuaweiSignInButton()
        {
            CallAction_Void(116);
        }


        //不再支持的接口
        [Obsolete("弃用: Offer Wall广告是否加载成功，已废弃", true)]
        public bool IsOfferwallReady()
        {
            // The native side answers "1" for ready; every other reply counts as not ready.
            return CallAction_Retstr(93) == "1";
        }

        [Obsolete("弃用: 展示Offer Wall广告，已废弃", true)]
        public void ShowOfferwall()
        {
            CallAction_Void(92);
        }

        [Obsolete("弃用: 检查Offer Wall广告的奖励，已废弃", true)]
        public void CheckOfferwallRewardOnStartup()
        {
            CallAction_Void(96);
        }

        /// <summary>
        /// No-op in the base class; only a subclass override reaches the native side.
        /// </summary>
        public virtual void SetGDPRAdsConsent(bool consent)
        {

        }

        public virtual GDPRConsentStatus GetGDPRAdsConsent()
        {
            // The base reports consent without asking the native side; subclasses override this to
            // read the real state.
            return GDPRConsentStatus.HAS_USER_CONSENT;
        }

        //调用振动回弹，类型参考UIImpactType
        public virtual void PlayUIImpactFeedback(int type)
        {

        }

        // getLocaleCountryCode
        public string GetLocaleCountryCode()
        {
            // Returns whatever the native side reports, with no fallback here when it is empty.
            return CallAction_Retstr(134);
        }

        // setMaxUserID
        public void SetMaxUserID(string userID)
        {
            // The id is sent as-is with no formatting.
            CallAction_Void(7031, userID);
        }
        #endregion
    }
}
