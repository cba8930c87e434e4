/*
 * Tests LBNative's banner, interstitial, reward video, feed list and float ads against the Android
 * library in stubs. Each test drives Native and then checks Sent, whose entries take the form
 * "action:param", the calls the library recorded, or the events raised by the replies it sends
 * back at once.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using UnityEngine;
using wj.utils;
using Xunit;

namespace TORVILOR.Tests
{
    public class AdsTests : NativeTest
    {
        [Fact]
        public void BannerShowsOnlyAfterStartAndTheDeviceKnowsIfItIsVisible()
        {
            // Before Start, the banner call is expected to quit once and reach the device not at
            // all.
            Native.ShowBanner("banner", '1', 10, 20);
            Assert.Equal(1, Quits);
            Assert.Empty(LBLibraryAndroidUnity.Calls);

            Start();
            Native.ShowBanner("banner", '1', 10, 20);
            // Action 208 also makes the library mark the banner visible, so both visibility
            // queries (36 and 57) answer Y; 13 and 35 clear it again.
            Assert.Equal("208:1,10,20,0,0,banner,0,0", Sent.Last());
            Assert.True(Native.IsBannerVisible());
            Assert.True(Native.IsBannerReallyVisible());
            Native.HideBanner();
            Assert.Equal("13:", Sent.Last());
            Assert.False(Native.IsBannerVisible());

            Native.ShowBanner("banner", '1', 10, 20);
            Native.RemoveBanner();
            Assert.Equal("35:", Sent.Last());
            Assert.False(Native.IsBannerReallyVisible());
        }

        [Fact]
        public void BannerSizeIsReadFromTheDevicesText()
        {
            // The library answers 102 with the text "(320, 50)". Decimal text must parse as well,
            // and an empty text is expected to give Vector2.zero.
            Assert.Equal(new Vector2(320, 50), Native.GetBannerRealSize('1'));
            Assert.Equal("102:1", Sent.Last());
            LBLibraryAndroidUnity.BannerSize = "(728.5, 90.0)";
            Assert.Equal(new Vector2(728.5f, 90), Native.GetBannerRealSize('4'));
            LBLibraryAndroidUnity.BannerSize = "";
            Assert.Equal(Vector2.zero, Native.GetBannerRealSize('9'));
        }

        [Fact]
        public void RemovedAdsAreSavedAndMakeNoAdReady()
        {
            Assert.True(Native.IsInterstitialReady());
            Assert.True(Native.IsGetFreeRewardVideoReady());
            LBLibraryAndroidUnity.InterstitialReady = false;
            LBLibraryAndroidUnity.RewardVideoReady = false;
            Assert.False(Native.IsInterstitialReady());
            Assert.False(Native.IsGetFreeRewardVideoReady());

            LBLibraryAndroidUnity.InterstitialReady = true;
            LBLibraryAndroidUnity.RewardVideoReady = true;
            Native.SetBannerRemoved(true);
            // Clearing _native lets the asserts below check that the removed flag outlasts the
            // instance that set it.
            LBNative._native = null;
            Assert.True(Native.IsBannerRemoved());
            Assert.False(Native.IsInterstitialReady());
            Assert.False(Native.IsGetFreeRewardVideoReady());
            // With false as the first argument, the device is asked anyway even though ads are
            // removed; 221 goes out with the key.
            Assert.True(Native.IsGetFreeRewardVideoReady(false, "hint"));
            Assert.Equal("221:hint", Sent.Last());
        }

        [Fact]
        public void PlayButtonShowsNoAdOnTheFirstPlayNorTwiceInTheIntervalThenOneASession()
        {
            // The first press only sets isFirstPlay to 0, and an immediate second press falls
            // inside the interval, so the device sees nothing.
            Native.ShowInterstitialOnPlayButton();
            Assert.Equal(0, PlayerPrefs.GetInt("isFirstPlay", 1));
            Native.ShowInterstitialOnPlayButton();
            Assert.Empty(LBLibraryAndroidUnity.Calls);

            // The 1100 ms sleeps pass the interval. After one ad, a later press in the same
            // session sends nothing more.
            Thread.Sleep(1100);
            Native.ShowInterstitialOnPlayButton();
            Assert.Equal(new[] { "31:1" }, Sent);
            Thread.Sleep(1100);
            Native.ShowInterstitialOnPlayButton();
            Assert.Single(LBLibraryAndroidUnity.Calls);

            // Other places still send 31, here with 3 for LevelComplete where the play button sent
            // 1.
            Native.ShowInterstitial(InterstitialLocation.LevelComplete);
            Assert.Equal("31:3", Sent.Last());
        }

        [Fact]
        public void RewardVideoLocksItsKeyUntilTheDeviceRewardsIt()
        {
            List<string> events = new List<string>();
            Native.SetGetFreeUnlocked("hint", true);
            // The library replies 54, 53 and 55 inside PlayGetFreeRewardVideo, so all three events
            // are in the list when it returns. The start handler reads the lock, which is expected
            // to be off at start and back on after the reward.
            Native.OnGetFreeRewardVideoStart += (key, tag) => events.Add("start " + key + " " + Native.IsGetFreeUnlocked(key));
            Native.OnGetFreeRewardVideoCallback += (key, tag) => events.Add("reward " + key);
            Native.OnGetFreeRewardVideoClose += (key, tag) => events.Add("close " + key);

            Native.PlayGetFreeRewardVideo("hint");
            Assert.Equal("222:hint", Sent.Last());
            Assert.Equal(new[] { "start hint False", "reward hint", "close hint" }, events);
            Assert.True(Native.IsGetFreeUnlocked("hint"));
            Assert.Equal("hint", Native.GetLastRewardVideoLockKey());

            Native.ClearGetFreeUnlocked();
            Assert.False(Native.IsGetFreeUnlocked("hint"));
        }

        [Fact]
        public void FeedListAndFloatAdsSendTheirPlaces()
        {
            // a device whose locale writes a decimal comma
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            Native.ShowFeedList(1, 2.5f, 300, 50.25f);
            Native.HideFeedList();
            Native.StartFeedList();
            Native.ShowFloatAds(3, 4.5f);
            Native.HideFloaterAds();
            // The library answers 3006 with an empty string, which is recorded as the last call.
            Assert.Equal("", ((LBNative)Native).GetNativeAdInfo());
            Assert.Equal(new[] { "139:1.00|||2.50|||300.00|||50.25", "140:", "7004:", "7021:3.00,4.50", "7022:", "3006:" }, Sent);
        }
    }
}
