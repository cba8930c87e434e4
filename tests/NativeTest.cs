/*
 * Base class for the bridge tests. Its constructor puts every shared static back to a new-install
 * state and points the data paths at a fresh temporary folder. Dispose restores the console and
 * removes that folder. Subclasses read device traffic through Sent, and reach the bridge through
 * Native, which is rebuilt after the reset.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using wj.utils;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TORVILOR.Tests
{
    // Tests share static state (LBNative._native, PlayerPrefs, the scene, the device): each one starts on a new install.
    public abstract class NativeTest : IDisposable
    {
        /// <summary>
        /// Each test instance gets its own temporary folder; the data-path variables below point at
        /// it, and Dispose deletes it with everything written inside.
        /// </summary>
        protected readonly string Folder = Directory.CreateTempSubdirectory("lbnative-tests").FullName;
        protected readonly StringWriter Log = new StringWriter();
        protected int Quits;
        readonly TextWriter m_console = Console.Out;

        protected NativeTest()
        {
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Folder);
            Environment.SetEnvironmentVariable("UNITY_DATA_PATH", Path.Combine(Folder, "Assets"));
            // Keeps number formatting stable whatever the machine's locale; a test may still
            // switch culture after this.
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            foreach (GameObject go in (GameObject[])UnityEngine.Object.FindObjectsOfType(typeof(GameObject)))
            {
                UnityEngine.Object.Destroy(go);
            }
            PlayerPrefs.DeleteAll();
            LBLibraryAndroidUnity.Reset();
            // Clearing the cached bridge makes the next Native read build a new one that sees the
            // cleared prefs and the new paths.
            LBNative._native = null;
            AudioListener.volume = 1;
            WJSound2D.Mute = false;
            Application.quitting += OnQuit;
            // Console output, including the OpenURL trace one test looks for, collects in Log
            // until Dispose puts back the saved writer.
            Console.SetOut(Log);
        }

        protected static INative Native
        {
            get { return LBNative.Instance; }
        }

        // The calls that reached the device, as "action:param"
        protected static List<string> Sent
        {
            get { return LBLibraryAndroidUnity.Calls.Select(c => c.Action + ":" + c.Param).ToList(); }
        }

        protected static void Start()
        {
            Native.Start(LBLibraryAndroidUnity.PackageName, "", false);
        }

        void OnQuit()
        {
            Quits++;
        }

        public void Dispose()
        {
            Application.quitting -= OnQuit;
            Console.SetOut(m_console);
            Directory.Delete(Folder, true);
        }
    }
}
