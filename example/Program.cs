// Does Unity's part for the demo scene of src/unity_demo_code, and no more: builds the scene, starts
// TestLBNative as Unity does, then taps the buttons named on the command line (OK taps the newest message
// box's OK), printing what each tap did. The device is the stand-in wj.utils.LBLibraryAndroidUnity.
// Each run is a fresh install: its saved data goes to a new folder unless UNITY_PERSISTENT_DATA_PATH names one.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using wj.utils;

namespace LBNativeExample
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            // installFolder stays null when the caller already set UNITY_PERSISTENT_DATA_PATH, so
            // only a folder made here is deleted after the taps and a named one is kept.
            string installFolder = null;
            if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH")))
            {
                installFolder = Path.Combine(Path.GetTempPath(), "lbnative-example-" + Guid.NewGuid().ToString("N"));
                // The variable is set before the scene is built, so every later read of
                // Application.persistentDataPath, including the PlayerPrefs file, lands in the new
                // folder.
                Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", installFolder);
            }
            // Application.Quit here only raises quitting, so this line makes a quit visible in the
            // output and the run goes on to the next tap.
            Application.quitting += () => Console.WriteLine("  the app quits (Application.Quit)");

            BuildScene();
            // Taps run in command-line order, each one finishing its handlers before the next
            // starts; an unknown name only prints a line.
            foreach (string name in args)
            {
                Tap(name);
            }

            if (installFolder != null)
                Directory.Delete(installFolder, true);
        }

        public static void BuildScene()
        {
            new GameObject("UIRoot");
            GameObject btnsRoot = new GameObject("BtnsRoot");
            for (int i = 1; i <= 9; i++)
            {
                AddChild(btnsRoot, "Btn" + i).AddComponent<Button>();
            }

            GameObject prefab = new GameObject("TestMessageBox");
            TestMessageBox messageBox = prefab.AddComponent<TestMessageBox>();
            messageBox.okBtn = AddChild(prefab, "OK").AddComponent<Button>();
            messageBox.messageText = AddChild(prefab, "Text").AddComponent<Text>();
            // Under this path, Resources.Load returns the prefab.
            Resources.Add("UI/Prefabs/TestMessageBox", prefab);

            TestLBNative demo = new GameObject("TestLBNative").AddComponent<TestLBNative>();
            // BtnsRoot is a non-public instance field, so it is set by reflection, as Unity fills
            // a serialized field from the scene; if the field is missing, GetField gives null and
            // SetValue throws.
            typeof(TestLBNative).GetField("BtnsRoot", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(demo, btnsRoot.transform);
            // Start is reached by name, as Unity calls it, and only after BtnsRoot is set.
            demo.gameObject.SendMessage("Start", SendMessageOptions.RequireReceiver);
        }

        public static void Tap(string name)
        {
            Console.WriteLine("> " + name);
            // The call count and the open boxes are taken before the tap, so only what this tap
            // caused is printed: with 3 recorded calls before and 5 after, Skip(3) prints the last
            // two.
            int calls = LBLibraryAndroidUnity.Calls.Count;
            GameObject[] boxesBefore = TestMessageBox.uistack.ToArray();

            if (name == "OK")
            {
                // OK with no open box does nothing beyond printing the tapped name.
                if (TestMessageBox.uistack.Count > 0)
                    TestMessageBox.uistack.Peek().GetComponent<TestMessageBox>().okBtn.onClick.Invoke();
            }
            else
            {
                GameObject button = GameObject.Find(name);
                if (button == null)
                    Console.WriteLine("  there is no button " + name);
                else
                    button.GetComponent<Button>().onClick.Invoke();
            }

            foreach (LBLibraryAndroidUnity.Call call in LBLibraryAndroidUnity.Calls.Skip(calls))
            {
                Console.WriteLine("  device <- " + call);
            }
            // Boxes open before and missing now were closed by this tap; Except also drops
            // duplicates.
            foreach (GameObject box in boxesBefore.Except(TestMessageBox.uistack))
            {
                Console.WriteLine("  message box closed: " + box.GetComponent<TestMessageBox>().messageText.text);
            }
            // Reverse prints the new boxes in the opposite of uistack's enumeration order; for a
            // stack that is the order they were opened.
            foreach (GameObject box in TestMessageBox.uistack.Except(boxesBefore).Reverse())
            {
                Console.WriteLine("  message box opened: " + box.GetComponent<TestMessageBox>().messageText.text);
            }
        }

        static GameObject AddChild(GameObject parent, string name)
        {
            GameObject child = new GameObject(name);
            // Passing false keeps the child's local position rather than its world position.
            child.transform.SetParent(parent.transform, false);
            return child;
        }
    }
}
