// Stand-in for the maker's Android native library wj.utils.LBLibraryAndroidUnity, which stands for the device,
// its ad networks and its store: not rebuilt. It keeps what a device knows (each value settable), records the
// calls that reach it, and replies as a device does, through UnitySendMessage to _LBLibraryUnity_.Native_Callback.
// Its store answers unpaid; what a person or a paid store would answer is sent only by a test, with Reply.
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace wj.utils
{
    public static class LBLibraryAndroidUnity
    {
        public class Call
        {
            public string Method;
            public int Action;
            public int Tag;
            public string Param;

            public override string ToString()
            {
                return Method + "(" + Action + (Method == "android_callaction_void_callback" ? ", " + Tag : "") + ", \"" + Param + "\")";
            }
        }

        public static readonly List<Call> Calls = new List<Call>();

        public static string PackageName;
        public static string SigningKey;
        public static string StoreName;
        public static string ChannelName;
        public static string DeviceType;
        public static string Model;
        public static string OSFullname;
        public static string AndroidId;
        public static string UUID;
        public static string Locale;
        public static string GdprConsent;
        public static string BannerSize;
        public static string AlbumFolder;
        public static int NativeVersion;
        public static bool InterstitialReady;
        public static bool RewardVideoReady;

        static bool s_bannerVisible;

        static LBLibraryAndroidUnity()
        {
            Reset();
        }

        // A new device, as it is after installing the app.
        public static void Reset()
        {
            Calls.Clear();
            PackageName = "com.torvilor.lbnative.demo";
            SigningKey = "MIIBIjANBgkqhkiG9w0BAQEFAAOCAQ8AMIIBCgKCAQEAstandin";
            StoreName = "GooglePlay";
            ChannelName = "GOOGLE_PLAY";
            DeviceType = "phone";
            Model = "Pixel 8";
            OSFullname = "Android 14";
            AndroidId = "9774d56d682e549c";
            UUID = "3f2504e0-4f89-11d3-9a0c-0305e82c3301";
            Locale = "US";
            GdprConsent = "11";
            BannerSize = "(320, 50)";
            AlbumFolder = Path.Combine(Application.persistentDataPath, "DCIM");
            NativeVersion = 2;
            InterstitialReady = true;
            RewardVideoReady = true;
            s_bannerVisible = false;
        }

        public static void android_callaction_void(int action, string param)
        {
            Record("android_callaction_void", action, 0, param);
            switch (action)
            {
                case 31: // show an interstitial
                    Reply(0, "", 119);
                    Reply(0, "", 120);
                    break;
                case 222: // play a reward video
                    Reply(0, param, 54);
                    Reply(0, param, 53);
                    Reply(0, param, 55);
                    break;
                case 208: // show the banner
                    s_bannerVisible = true;
                    break;
                case 13: // hide the banner
                case 35: // remove the banner
                    s_bannerVisible = false;
                    break;
            }
        }

        public static void android_callaction_void_callback(int action, int tag, string param)
        {
            Record("android_callaction_void_callback", action, tag, param);
            if (action == 11) // buy a product: the store answers unpaid
                Reply(tag, param.Split(',')[0], 129);
        }

        public static string android_callaction_retstring(int action, string param)
        {
            Record("android_callaction_retstring", action, 0, param);
            switch (action)
            {
                case 73: return PackageName;
                case 202: return SigningKey;
                case 203: return int.Parse(param) <= NativeVersion ? "Y" : "N";
                case 204:
                    string album = Path.Combine(AlbumFolder, param);
                    Directory.CreateDirectory(album);
                    return album;
                case 209: return InterstitialReady ? "1" : "0";
                case 211: return DeviceType;
                case 212: return StoreName;
                case 213: return ChannelName;
                case 214: return Model;
                case 215: return OSFullname;
                case 216: return UUID;
                case 105: return AndroidId;
                case 134: return Locale;
                case 221: return RewardVideoReady ? "1" : "0";
                case 224: return GdprConsent;
                case 102: return BannerSize;
                case 36: // is the banner visible
                case 57: // is the banner really visible
                    return s_bannerVisible ? "Y" : "N";
                default: return "";
            }
        }

        // Sends a reply "tag#$#value#$#action" as the device does, with UnitySendMessage.
        public static void Reply(int tag, string value, int action)
        {
            GameObject handler = GameObject.Find("_LBLibraryUnity_");
            if (handler != null)
                handler.SendMessage("Native_Callback", tag + "#$#" + value + "#$#" + action, SendMessageOptions.DontRequireReceiver);
        }

        static void Record(string method, int action, int tag, string param)
        {
            Calls.Add(new Call { Method = method, Action = action, Tag = tag, Param = param });
        }
    }
}
