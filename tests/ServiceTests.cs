/*
 * Drives the Android bridge through LBNative.Instance and checks the exact action codes and joined
 * parameters that reach the fake device. Replies are fed back with LBLibraryAndroidUnity.Reply,
 * carrying a tag and an action. The tests expect each reply to reach the callback or event that
 * the matching request registered.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using wj.utils;
using Xunit;

namespace TORVILOR.Tests
{
    public class ServiceTests : NativeTest
    {
        [Fact]
        public void RatingSendsTitleMessageUrlAndTheNewVersionFlag()
        {
            Native.CheckRatingOnStartup("T", "M", "U", true);
            Native.PromptForRating("T", "M", "U", false);
            Native.FirstTimeRating("T", "M", "U");
            // CheckRatingOnStartup and FirstTimeRating both use action 22, and PromptForRating
            // uses 23. The flag becomes 1 or 0, and FirstTimeRating sends 0. Any 213 call these
            // may add is left out of the comparison.
            Assert.Equal(new[] { "22:T,M,U,1", "23:T,M,U,0", "22:T,M,U,0" }, Sent.Where(s => !s.StartsWith("213:")));
        }

        [Fact]
        public void MessageBoxesOpenTheDevicesDialogsAndTheAnswerComesBack()
        {
            List<string> answers = new List<string>();
            Native.ShowMessageBoxYesNo("T", "M", 4, (tag, value) => answers.Add(tag + ":" + value));
            Native.ShowMessageBox("T|M");
            Native.ShowMessageBox("T", "M");
            // The yes/no box goes out as action 201 tagged with the caller's 4. Both plain
            // overloads send action 7 with tag 0, so the two-argument form joins title and message
            // with a pipe.
            Assert.Equal(new[] { "201 4 T|M", "7 0 T|M", "7 0 T|M" }, LBLibraryAndroidUnity.Calls.Select(c => c.Action + " " + c.Tag + " " + c.Param));

            LBLibraryAndroidUnity.Reply(4, "0", 201);
            Assert.Equal(new[] { "4:0" }, answers);
        }

        [Fact]
        public void LinksMailAndSharingReachTheDevice()
        {
            List<string> answers = new List<string>();
            Native.OpenURL("https://example.com/app");
            Assert.Contains("Application.OpenURL: https://example.com/app", Log.ToString());

            Native.SendEMail("to@example.com", "S", "C", "a.png");
            Native.SendEMail("to@example.com|S||");
            Native.FacebookUploadPhoto("p.png", "D", "fb");
            Native.SharePhoto("p.png", "D", "fb");
            Native.RichSharePhoto("p.png", "D", "https://u", "#tag");
            Native.ShowAwardDialog("app", "https://a");
            Native.ShowForParentDialog("app", "https://a");
            Native.ShowARCamera(6, "top.png", true, false, false, true, (tag, value) => answers.Add(tag + ":" + value), true, "x");
            // Empty mail fields stay as empty slots between pipes, and both photo-sharing calls
            // put the third argument first. For the camera, the four flags and then the later flag
            // become 1 or 0 after the image name, and 6 is the tag the reply uses.
            Assert.Equal(new[] { "2:to@example.com|S|C|a.png", "2:to@example.com|S||", "8:fb|p.png|D", "8:fb|p.png|D", "125:p.png|D|https://u|#tag",
                "29:app|https://a", "63:app|https://a", "30:top.png|1|0|0|1|1|x" }, Sent);

            LBLibraryAndroidUnity.Reply(6, "closed", 30);
            Assert.Equal(new[] { "6:closed" }, answers);
        }

        [Fact]
        public void PicturesArePngFilesInTheDevicesAlbumThatItScans()
        {
            Native.SaveLastScreenshotToSystemAlbum("Game");
            Assert.DoesNotContain(LBLibraryAndroidUnity.Calls, c => c.Action == 205);

            LBLibraryAndroidUnity.Calls.Clear();
            Native.SaveTextureToSystemAlbum(new Texture2D(4, 2), "Game");
            AssertSavedAndScanned();

            LBLibraryAndroidUnity.Calls.Clear();
            LBCaptureHelper.CaptureScreenshot();
            // Reads the private static that holds the last capture. After a second capture the
            // first texture compares equal to null, which is Unity's test for a destroyed object,
            // so a new capture disposes of the one before it.
            FieldInfo last = typeof(LBCaptureHelper).GetField("s_lastScreenshot", BindingFlags.NonPublic | BindingFlags.Static);
            Texture2D first = (Texture2D)last.GetValue(null);
            LBCaptureHelper.CaptureScreenshot();
            Assert.True(first == null);
            Native.SaveLastScreenshotToSystemAlbum("Game");
            AssertSavedAndScanned();
        }

        void AssertSavedAndScanned()
        {
            // Single requires exactly one write, which is why callers clear Calls before each
            // save.
            string path = LBLibraryAndroidUnity.Calls.Single(c => c.Action == 205).Param;
            Assert.Equal(Path.Combine(LBLibraryAndroidUnity.AlbumFolder, "Game"), Path.GetDirectoryName(path));
            // The file sits in the album's Game subfolder under a fourteen-digit name and starts
            // with the PNG signature. The device sees the album name, then the path, then an empty
            // 206 call.
            Assert.Matches(@"^\d{14}\.png$", Path.GetFileName(path));
            Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, File.ReadAllBytes(path).Take(4));
            Assert.Equal(new[] { "204:Game", "205:" + path, "206:" }, Sent);
        }

        [Fact]
        public void CommonNotificationsAreSevenAtTheirHours()
        {
            DateTime now = DateTime.Now;
            Native.AddCommonLocalNotifications("a|||b", "c", "d");
            string[][] sent = Sent.Where(s => s.StartsWith("220:")).Select(s => s.Substring(4).Split('|')).ToArray();

            DateTime today = now.Date;
            List<DateTime> expected = new List<DateTime>();
            // The first notification fires a day from now when the hour is 6 to 22. Otherwise it
            // fires at 22:00: today if before 6, tomorrow if after 22. Example: at 03:00 it is
            // today at 22:00, and late of -1 moves the noon ones to days 1, 3, 5 and the 18:00
            // ones to days 2, 4, 6.
            expected.Add(now.Hour >= 6 && now.Hour <= 22 ? now.AddDays(1) : today.AddHours(22).AddDays(now.Hour > 22 ? 1 : 0));
            int late = now.Hour < 6 ? -1 : 0;
            foreach (int day in new[] { 2, 4, 6 })
            {
                expected.Add(today.AddHours(12).AddDays(day + late));
            }
            foreach (int day in new[] { 3, 5, 7 })
            {
                expected.Add(today.AddHours(18).AddDays(day + late));
            }

            Assert.Equal(7, sent.Length);
            for (int i = 0; i < 7; i++)
            {
                // The second field is a delay in seconds from now, accepted within two seconds of
                // the expected time; the remaining fields are 0 and the sound name.
                Assert.InRange((now.AddSeconds(double.Parse(sent[i][1])) - expected[i]).TotalSeconds, -2, 2);
                Assert.Equal(new[] { "0", "notifi.mp3" }, sent[i].Skip(2));
            }
            // The first text is picked from the pipe list with the empty pieces never chosen; the
            // noon ones get c and the evening ones d.
            Assert.Contains(sent[0][0], new[] { "a", "b" });
            Assert.Equal(new[] { "c", "c", "c", "d", "d", "d" }, sent.Skip(1).Select(s => s[0]));

            Native.RegisterNotification();
            Native.ClearAllLocalNotifications();
            Assert.Equal(new[] { "123:", "49:" }, Sent.Skip(7));
        }

        [Fact]
        public void DeviceAndAppInfoComeFromTheDevice()
        {
            Assert.Equal("phone", Native.GetDeviceType());
            Assert.Equal("Android 14", Native.GetDeviceOSFullname());
            Assert.Equal("Pixel 8", Native.GetCompassBIStyleDeviceType());
            Assert.Equal(LBLibraryAndroidUnity.PackageName, Native.GetPackageName());
            Assert.Equal("US", Native.GetLocaleCountryCode());
            Assert.Equal(Application.version, Native.GetThisAppVerName());
            // The Android id is preferred; when it is empty, the UUID is returned.
            Assert.Equal(LBLibraryAndroidUnity.AndroidId, Native.GetDeviceUID());
            LBLibraryAndroidUnity.AndroidId = "";
            Assert.Equal(LBLibraryAndroidUnity.UUID, Native.GetDeviceUID());

            Assert.Equal("", Native.GetChannelName());
            LBLibraryAndroidUnity.ChannelName = "TAPTAP";
            Assert.Equal("TOUTIAO", Native.GetChannelName());

            Assert.Equal("GooglePlay", Native.GetPlatformStoreName());
            LBLibraryAndroidUnity.StoreName = "HUAWEI";
            // The store name is read from the device once and kept, so changing it afterwards has
            // no effect and only one 212 call appears.
            Assert.Equal("GooglePlay", Native.GetPlatformStoreName());
            Assert.Single(LBLibraryAndroidUnity.Calls, c => c.Action == 212);

            Assert.False(Native.IsAndroidNotchSupport());
            Screen.SetResolution(1080, 2340, true);
            // A 1080x2340 screen reports a notch while the 1080x1920 default does not; the default
            // is restored afterwards.
            Assert.True(Native.IsAndroidNotchSupport());
            Screen.SetResolution(1080, 1920, true);

            Assert.Equal(Application.internetReachability != NetworkReachability.NotReachable, Native.IsNetworkAvailable());
            Assert.False(Native.HasIDFA() || Native.IsIPhone() || Native.IsIPad() || Native.IsIphoneXSeries() || Native.IsIosRetina());
            Assert.Equal(1, Native.getIOSDisplayScaleTimes());
        }

        [Fact]
        public void GameCenterGdprHapticsHuaweiAndUserIdReachTheDevice()
        {
            bool gift = false;
            Native.OnHuaWeiGiftCodeSuccessed += () => gift = true;
            // Switches to a culture with a decimal comma to check that the achievement value is
            // still sent as 50.00.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            Native.GameCenterLogin();
            Native.GameCenterShowLeaderBoard();
            Native.GameCenterShowAchievement();
            Native.GameCenterSubmitScore(100, "board");
            Native.GameCenterSubmitAchievement(50, "medal");
            Native.PlayUIImpactFeedback(2);
            Native.OpenHuaWeiGiftCode();
            Native.ShowHuaweiSignInButton();
            Native.HideHuaweiSignInButton();
            Native.SetMaxUserID("user1");
            Assert.Equal(new[] { "58:", "59:", "60:", "61:100,board", "62:50.00,medal", "225:2", "108:", "115:", "116:", "7031:user1" }, Sent);

            LBLibraryAndroidUnity.Reply(0, "", 109);
            Assert.True(gift);

            // On Android the channel is never GOOGLE_PLAY (GetChannelName), so consent is not asked
            LBLibraryAndroidUnity.GdprConsent = "10";
            Native.SetGDPRAdsConsent(false);
            Assert.Equal(GDPRConsentStatus.HAS_USER_CONSENT, Native.GetGDPRAdsConsent());
            Assert.DoesNotContain(LBLibraryAndroidUnity.Calls, c => c.Action == 223 || c.Action == 224);
        }
    }
}
