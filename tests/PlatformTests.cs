/*
 * Tests the editor, iOS and H5 bridge classes directly rather than through LBNative.Instance. The
 * nested IOS subclass records each void call as "action:param". It answers string queries from a
 * per-action table and returns an empty string for any action without an entry. This lets the iOS
 * mapping logic run with no device behind it.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

namespace TORVILOR.Tests
{
    public class PlatformTests : NativeTest
    {
        // LBNative_IOS with its native side, which the first commit leaves blank, answered here
        class IOS : LBNative_IOS
        {
            public Dictionary<int, string> answers = new Dictionary<int, string>();
            public List<string> sent = new List<string>();

            public override void CallAction_Void(int actiontype, string param = "")
            {
                sent.Add(actiontype + ":" + param);
            }

            public override string CallAction_Retstr(int actiontype, string param = "")
            {
                string answer;
                return answers.TryGetValue(actiontype, out answer) ? answer : "";
            }
        }

        [Fact]
        public void EditorDeviceTypeFollowsTheScreenRatio()
        {
            LBNative_Editor editor = new LBNative_Editor();
            // Ratios map to names regardless of orientation: 640x960 and 960x640 (1.5) give
            // iPhone, 640x1136 (1.775) iPhone5, 1536x2048 (1.33) iPad, 1125x2436 (2.17) iPhoneX,
            // and a square screen gives unknown.
            string[] types = new[] { new[] { 640, 960 }, new[] { 960, 640 }, new[] { 640, 1136 }, new[] { 1536, 2048 }, new[] { 1125, 2436 }, new[] { 1000, 1000 } }
                .Select(size => { Screen.SetResolution(size[0], size[1], true); return editor.GetDeviceType(); }).ToArray();
            // Puts back the default resolution so later tests see the usual screen.
            Screen.SetResolution(1080, 1920, true);
            Assert.Equal(new[] { "iPhone", "iPhone", "iPhone5", "iPad", "iPhoneX", "unknown" }, types);
        }

        [Fact]
        public void EditorSimulatesBannersInterstitialsAndTheGiftCode()
        {
            LBNative_Editor editor = new LBNative_Editor();
            bool gift = false;
            editor.OnHuaWeiGiftCodeSuccessed += () => gift = true;
            editor.OpenHuaWeiGiftCode();
            Assert.True(gift);

            // Size code '2' is a 300x250 banner; an unknown code such as '9' yields zero size.
            Assert.Equal(new Vector2(300, 250), editor.GetBannerRealSize('2'));
            Assert.Equal(Vector2.zero, editor.GetBannerRealSize('9'));

            // Readiness varies between calls, so a hundred samples should show both answers; once
            // banners are removed it must never report ready.
            bool[] ready = Enumerable.Range(0, 100).Select(i => editor.IsInterstitialReady()).ToArray();
            Assert.Contains(true, ready);
            Assert.Contains(false, ready);
            editor.SetBannerRemoved(true);
            Assert.DoesNotContain(true, Enumerable.Range(0, 20).Select(i => editor.IsInterstitialReady()));
        }

        [Fact]
        public void EditorRewardReadinessTurnsEveryFiveSeconds()
        {
            LBNative_Editor editor = new LBNative_Editor();
            // The first call starts the five-second clock; two reads taken just over one period
            // apart must then differ, so this test takes over five seconds.
            editor.IsGetFreeRewardVideoReady();
            bool before = editor.IsGetFreeRewardVideoReady();
            Thread.Sleep(5100);
            Assert.NotEqual(before, editor.IsGetFreeRewardVideoReady());
        }

        [Fact]
        public void IOSMapsGdprAndDeviceIdAndComputesBannerSizes()
        {
            IOS ios = new IOS();
            // Once the first character is 1, the second decides consent: "10" is no consent and
            // "11" is consent, while any answer starting with 0 means not initialized.
            GDPRConsentStatus[] consent = new[] { "00", "01", "10", "11" }
                .Select(answer => { ios.answers[LBNative.ACTION_GET_GDPR_ADS_CONSENT] = answer; return ios.GetGDPRAdsConsent(); }).ToArray();
            Assert.Equal(new[] { GDPRConsentStatus.SDK_NOT_INITIALIZED, GDPRConsentStatus.SDK_NOT_INITIALIZED, GDPRConsentStatus.NO_USER_CONSENT, GDPRConsentStatus.HAS_USER_CONSENT }, consent);
            // the fixed reply of the blank native side is no consent
            Assert.Equal(GDPRConsentStatus.SDK_NOT_INITIALIZED, new LBNative_IOS().GetGDPRAdsConsent());

            ios.answers[LBNative.ACTION_GET_DEVICE_UUID] = "uuid";
            Assert.Equal("uuid", ios.GetDeviceUID());
            // A non-empty IDFV answer wins over the UUID; with no IDFV entry the fake returns an
            // empty string and the UUID is used.
            ios.answers[LBNative.ACTION_GET_DEVICE_IDFV] = "idfv";
            Assert.Equal("idfv", ios.GetDeviceUID());

            Assert.Equal(new Vector2(728, 90), ios.GetBannerRealSize('4'));
        }

        [Fact]
        public void IOSNotificationsKeepOnlyASoundThatExists()
        {
            IOS ios = new IOS();
            ios.AddCommonLocalNotifications("a", "b", "c");
            Assert.EndsWith("|0|", ios.sent[0]);

            // Putting notifi.mp3 in the persistent data folder makes all seven notifications carry
            // it instead of an empty sound field.
            Directory.CreateDirectory(Path.Combine(Folder, "Assets"));
            File.WriteAllText(Path.Combine(Folder, "notifi.mp3"), "");
            ios.sent.Clear();
            ios.AddCommonLocalNotifications("a", "b", "c");
            Assert.Equal(7, ios.sent.Count(s => s.StartsWith(LBNative.ACTION_ADD_LOCAL_NOTIFICATION + ":") && s.EndsWith("|0|notifi.mp3")));
        }

        [Fact]
        public void H5GivesItsFixedAnswers()
        {
            LBNative_H5 h5 = new LBNative_H5();
            Assert.Equal("H5", h5.GetPlatformStoreName());
            Assert.Equal("OPPO_H5", h5.GetChannelName());
            Assert.Equal("unknown", h5.CallAction_Retstr(LBNative.ACTION_GET_PACKAGE_NAME));
            Assert.True(h5.CheckAppSignature("anything"));
            Assert.False(h5.IsGetFreeRewardVideoReady(false));
            Assert.False(h5.IsInterstitialReady());
            Assert.Equal("", h5.GetDeviceOSFullname());
        }
    }
}
