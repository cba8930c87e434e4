/*
 * Covers purchases, ad removal, purchase flags and product-list loading through the Android
 * bridge. Purchase state outlives a bridge instance. Tests clear LBNative._native to get a new
 * bridge while prefs and files stay, which checks both what is stored and what each instance keeps
 * for itself.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using wj.utils;
using Xunit;

namespace TORVILOR.Tests
{
    public class StoreTests : NativeTest
    {
        [Fact]
        public void PurchaseOnTheUnpaidStoreFailsWithItsId()
        {
            string failed = null;
            Native.OnIapFail = id => failed = id;

            Native.InAppPurchase(3, "coins", (tag, id) => { });
            LBLibraryAndroidUnity.Call call = LBLibraryAndroidUnity.Calls.Last();
            // The purchase goes out as action 11, tagged 3, with the product id. With no paid
            // reply, the fail handler already holds the id when the call returns.
            Assert.Equal(new object[] { "android_callaction_void_callback", 11, 3, "coins" }, new object[] { call.Method, call.Action, call.Tag, call.Param });
            Assert.Equal("coins", failed);
            Assert.False(Native.IsInAppPurchased("coins"));
        }

        [Fact]
        public void PaidReplyMarksThePurchaseRemovesAdsAndReachesTheDelegateOrTheRetryEvent()
        {
            List<string> got = new List<string>();
            Native.InAppPurchase(3, "vip", (tag, id) => got.Add(tag + ":" + id));
            // A paid reply tagged 3 marks vip as bought, removes ads, sends action 35 and runs the
            // delegate passed with the purchase.
            LBLibraryAndroidUnity.Reply(3, "vip", 11);
            Assert.True(Native.IsInAppPurchased("vip"));
            Assert.True(Native.IsBannerRemoved());
            Assert.Contains("35:", Sent);
            Assert.Equal(new[] { "3:vip" }, got);

            LBNative._native = null;
            Native.SetBannerRemoved(false);
            ((LBNative)Native).s_removeAdsByPurchaseAnything = false;
            Native.OnInAppPurchaseRetrySuccess += id => got.Add("retry:" + id);
            // Tag 0 matches no pending purchase, so the id goes to the retry event instead.
            LBLibraryAndroidUnity.Reply(0, "gems", 11);
            Assert.Equal("retry:gems", got.Last());
            Assert.True(Native.IsInAppPurchased("gems"));
            Assert.False(Native.IsBannerRemoved());
        }

        [Fact]
        public void PurchasedThroughTheAllIdAndEverythingWhenDisabled()
        {
            Native.SetInAppPurchased("all", true);
            // level2 counts as bought through the second listed id, but not on its own.
            Assert.True(Native.IsInAppPurchased("level2", "all"));
            Assert.False(Native.IsInAppPurchased("level2"));

            // With purchases disabled, level2 reads as bought and InAppPurchase sends no action
            // 11.
            Native.SetIapDisabled(true);
            Assert.True(Native.IsInAppPurchased("level2"));
            Native.InAppPurchase(1, "level2", null);
            Assert.DoesNotContain(LBLibraryAndroidUnity.Calls, c => c.Action == 11);

            Native.CheckSubscriptionActive();
            Assert.Equal("128:", Sent.Last());
        }

        [Fact]
        public void ProductListPrefersTheUpdateThenTheStoreFolderThenStreamingAssetsAndIsKept()
        {
            Environment.SetEnvironmentVariable("UNITY_STREAMING_ASSETS_PATH", Path.Combine(Folder, "StreamingAssets"));
            WriteProducts(Path.Combine(Folder, "StreamingAssets/store/productInfo.plist"), "shipped");
            INative first = Native;
            Assert.Equal("shipped", ProductId(first));

            WriteProducts(Path.Combine(Folder, "store/productInfo.plist"), "store");
            LBNative._native = null;
            // A new bridge prefers store/ under the persistent data folder over StreamingAssets,
            // while the earlier instance keeps the list it loaded.
            Assert.Equal("store", ProductId(Native));
            Assert.Equal("shipped", ProductId(first));

            WriteProducts(Path.Combine(Folder, "Data/Raw/store/productInfo.plist"), "update");
            LBNative._native = null;
            // Data/Raw/store wins over both others; the variable is cleared at the end because
            // other tests run in the same process.
            Assert.Equal("update", ProductId(Native));
            Environment.SetEnvironmentVariable("UNITY_STREAMING_ASSETS_PATH", null);
        }

        static string ProductId(INative native)
        {
            List<object> products = native.GetProductInfoList();
            return (string)((Dictionary<string, object>)products.Single())["productID"];
        }

        static void WriteProducts(string path, string id)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, "<?xml version=\"1.0\" encoding=\"UTF-8\"?><plist version=\"1.0\"><array><dict><key>productID</key><string>"
                + id + "</string><key>productPrice</key><string>$0.99</string></dict></array></plist>");
        }
    }
}
