/*
 * Tests LBNative's start-up checks, first-run state, callback routing and sound handling, and the
 * demo scene. Replies come either straight through Native.Native_Callback or through
 * LBLibraryAndroidUnity.Reply, which goes via SendMessage on the _LBLibraryUnity_ object. Receiver
 * takes broadcast OnGift messages, and App records the MoreGameEvent values it is given.
 */
using System.Collections.Generic;
using System.Linq;
using LBNativeExample;
using UnityEngine;
using wj.utils;
using Xunit;

namespace TORVILOR.Tests
{
    public class AppTests : NativeTest
    {
        /// <summary>
        /// OnGift is private; the message dispatch still finds it, because it searches non-public
        /// methods too.
        /// </summary>
        class Receiver : MonoBehaviour
        {
            public string got;

            void OnGift(string value)
            {
                got = value;
            }
        }

        /// <summary>
        /// Adding this component runs WJApplication.Awake, which makes it AppInstance, as the last
        /// test checks with Assert.Same.
        /// </summary>
        class App : WJApplication
        {
            public List<MoreGameEvent> events = new List<MoreGameEvent>();

            public override void OnMoreGameEvent(MoreGameEvent moreGameEvent)
            {
                events.Add(moreGameEvent);
            }
        }

        [Fact]
        public void DemoScenePlaysTheInterstitialInBoxesAndRefusesTheDemoApp()
        {
            // uistack is static, so it is cleared to keep boxes from other tests out of the count.
            TestMessageBox.uistack.Clear();
            Program.BuildScene();

            // The library replies 119 and then 120 at once for 31, so one box per reply stacks
            // under UIRoot, and tapping OK closes only one of them.
            Program.Tap("Btn3");
            Assert.Contains("31:2", Sent);
            Assert.Equal(new[] { "插屏停止", "开始播放插屏了" }, TestMessageBox.uistack.Select(b => b.GetComponent<TestMessageBox>().messageText.text));
            Assert.Equal(2, GameObject.Find("UIRoot").transform.childCount);

            Program.Tap("OK");
            Assert.Equal("开始播放插屏了", TestMessageBox.uistack.Single().GetComponent<TestMessageBox>().messageText.text);
            Assert.Equal(1, GameObject.Find("UIRoot").transform.childCount);

            Program.Tap("Btn2");
            Assert.Matches("APK Signature : [0-9a-f]{32}", Log.ToString());

            // The demo passes the package name com.xxx.xxx, which differs from the library's, so a
            // mismatch is logged; two quits are expected by the end of this sequence.
            Program.Tap("Btn1");
            Assert.Contains("Package Name Mismatch. Android Package Name : " + LBLibraryAndroidUnity.PackageName + ", Unity Package Name : com.xxx.xxx", Log.ToString());
            Assert.Equal(2, Quits);
        }

        [Fact]
        public void InstanceCreatesTheHandlerThatTakesTheDevicesReplies()
        {
            bool shown = false;
            Native.OnShowGDPRDialog += () => shown = true;

            // Using Native through the test base is expected to have created the handler object.
            // Reply 131 then reaches OnShowGDPRDialog through it.
            Assert.NotNull(GameObject.Find("_LBLibraryUnity_").GetComponent<LBNativeCallUnityMessageHandler>());
            LBLibraryAndroidUnity.Reply(0, "", 131);
            Assert.True(shown);
        }

        [Fact]
        public void StartQuitsOnAWrongSignatureAndConsumesPurchases()
        {
            // The right package name with a wrong signature quits once and does not log a name
            // mismatch, yet 137 is still sent last. With the last argument false, the same
            // signature adds no quit.
            Native.Start(LBLibraryAndroidUnity.PackageName, "signature", true);
            Assert.Equal(1, Quits);
            Assert.Contains("Package Signature Mismacth : signature", Log.ToString());
            Assert.DoesNotContain("Package Name Mismatch", Log.ToString());
            Assert.Equal("137:", Sent.Last());

            Native.Start(LBLibraryAndroidUnity.PackageName, "signature", false);
            Assert.Equal(1, Quits);
        }

        [Fact]
        public void FirstRunLastsUntilTheSecondStartAndOnlyThenHidesTheSignature()
        {
            // Before Start the app counts as a first run, and the signature check logs the
            // signature. One Start keeps it a first run; only a second Start on a fresh instance
            // ends it, after which the signature is no longer logged.
            Assert.True(Native.IsFirstRunAfterInstall());
            Assert.False(Native.CheckAppSignature("signature"));
            Assert.Matches("APK Signature : [0-9a-f]{32}", Log.ToString());

            Start();
            Assert.True(Native.IsFirstRunAfterInstall());
            LBNative._native = null;
            Start();
            Assert.False(Native.IsFirstRunAfterInstall());

            Log.GetStringBuilder().Clear();
            Assert.False(Native.CheckAppSignature("signature"));
            Assert.DoesNotContain("APK Signature", Log.ToString());
        }

        [Fact]
        public void NewAdRuleFollowsTheNativeVersion()
        {
            // Action 203 answers Y when the version is at most the library's NativeVersion (2).
            // For example, 3 gives N, while the default sends 2 and gives Y.
            Native.SetTorvilorNativeAndroidVersion(3);
            Assert.False(Native.IsUseNewAndroidAdRule());
            Native.SetTorvilorNativeAndroidVersion();
            Assert.True(Native.IsUseNewAndroidAdRule());
            Assert.Contains("203:2", Sent);
        }

        [Fact]
        public void BroadcastReachesEveryGameObjectAndShortMessagesAreIgnored()
        {
            Receiver first = new GameObject("a").AddComponent<Receiver>();
            Receiver second = new GameObject("b").AddComponent<Receiver>();
            List<string> other = new List<string>();
            // This callback has tag 4. The two-part message "4#$#1" is expected to be ignored,
            // while the full reply with action 201 reaches it.
            Native.ShowMessageBoxYesNo("t|m", 4, (tag, value) => other.Add(tag + ":" + value));

            // Action 56 with "OnGift,1,2" is expected to send OnGift with "1,2" to every
            // GameObject, so both receivers get it.
            Native.Native_Callback("0#$#OnGift,1,2#$#56");
            Native.Native_Callback("4#$#1");
            Assert.Equal("1,2", first.got);
            Assert.Equal("1,2", second.got);
            Assert.Empty(other);

            LBLibraryAndroidUnity.Reply(4, "1", 201);
            Assert.Equal(new[] { "4:1" }, other);
        }

        [Fact]
        public void AdsTurnTheSoundOffAndBackOnlyWhenTheGameIsNotMuted()
        {
            List<string> events = new List<string>();
            Native.OnInterstitialStart += () => events.Add("start");
            Native.OnInterstitialStop += () => events.Add("stop");
            Native.OnInterstitialFail += () => events.Add("fail");

            // 119, 120 and 121 raise start, stop and fail. Volume drops to 0 on start and returns
            // to 1 on stop.
            LBLibraryAndroidUnity.Reply(0, "", 119);
            Assert.Equal(0, AudioListener.volume);
            LBLibraryAndroidUnity.Reply(0, "", 120);
            Assert.Equal(1, AudioListener.volume);
            LBLibraryAndroidUnity.Reply(0, "", 121);
            Assert.Equal(new[] { "start", "stop", "fail" }, events);

            // While muted, each off/on pair (interstitial 119/120, reward video 54/55, and 94/95)
            // leaves the volume at 0. After unmuting, 95 alone restores it to 1.
            WJSound2D.Mute = true;
            foreach (int[] offOn in new[] { new[] { 119, 120 }, new[] { 54, 55 }, new[] { 94, 95 } })
            {
                LBLibraryAndroidUnity.Reply(0, "", offOn[0]);
                LBLibraryAndroidUnity.Reply(0, "", offOn[1]);
                Assert.Equal(0, AudioListener.volume);
            }
            WJSound2D.Mute = false;
            LBLibraryAndroidUnity.Reply(0, "", 95);
            Assert.Equal(1, AudioListener.volume);
        }

        [Fact]
        public void DeviceEventsRaiseTheirEvents()
        {
            List<string> events = new List<string>();
            Native.OnAdsClick += box => events.Add("click " + box);
            Native.OnSubscription = id => events.Add("subscription " + id);
            Native.OnRealNameAuthenticationSuceess += () => events.Add("real name");
            Native.OnRealNameAuthenticationUIClose += () => events.Add("real name closed");
            Native.OnFeedListStart += () => events.Add("feed start");
            Native.OnFeedListStop += () => events.Add("feed stop");
            App app = new GameObject("App").AddComponent<App>();

            // Each message has tag 0, a value and an action. The first six are expected to raise
            // the six events in order, 68 to 70 to give Show, Close and Selected to the app, and
            // 16 to quit once.
            foreach (string message in new[] { "0#$#2#$#122", "0#$#vip#$#127", "0#$##$#8002", "0#$##$#8003", "0#$##$#7002", "0#$##$#7003", "0#$##$#68", "0#$##$#69", "0#$##$#70", "0#$##$#16" })
            {
                Native.Native_Callback(message);
            }
            Assert.Equal(new[] { "click 2", "subscription vip", "real name", "real name closed", "feed start", "feed stop" }, events);
            Assert.Same(app, WJApplication.AppInstance);
            Assert.Equal(new[] { WJApplication.MoreGameEvent.Show, WJApplication.MoreGameEvent.Close, WJApplication.MoreGameEvent.Selected }, app.events);
            Assert.Equal(1, Quits);
        }
    }
}
