// Stand-in for the Unity engine's services (UnityEngine): not the engine, only the members that
// LBNative, the demo scene and its example call, each doing what Unity does with them on this machine.
// The folders of Application can be pointed elsewhere by the environment variables UNITY_PERSISTENT_DATA_PATH,
// UNITY_DATA_PATH and UNITY_STREAMING_ASSETS_PATH.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net.NetworkInformation;
using System.Reflection;
using StbImageWriteSharp;

namespace UnityEngine
{
    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaCarrierDataNetwork = 1,
        ReachableViaLocalAreaNetwork = 2
    }

    public static class Application
    {
        public static event Action quitting;

        public static string version
        {
            // Fixed at "1.0" in this stub; Unity returns the version set in the project's player
            // settings.
            get { return "1.0"; }
        }

        public static string persistentDataPath
        {
            get
            {
                string path = Folder("UNITY_PERSISTENT_DATA_PATH", Path.Combine(AppContext.BaseDirectory, "PersistentData"));
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static string dataPath
        {
            get { return Folder("UNITY_DATA_PATH", Path.Combine(AppContext.BaseDirectory, "Assets")); }
        }

        public static string streamingAssetsPath
        {
            get { return Folder("UNITY_STREAMING_ASSETS_PATH", Path.Combine(dataPath, "StreamingAssets")); }
        }

        public static NetworkReachability internetReachability
        {
            get { return NetworkInterface.GetIsNetworkAvailable() ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable; }
        }

        // There is no browser here: the address is written to the console.
        public static void OpenURL(string url)
        {
            Console.WriteLine("Application.OpenURL: " + url);
        }

        // The host decides when the process ends: Quit only raises quitting.
        public static void Quit()
        {
            if (quitting != null)
                quitting();
        }

        static string Folder(string variable, string fallback)
        {
            string path = Environment.GetEnvironmentVariable(variable);
            return string.IsNullOrEmpty(path) ? fallback : path;
        }
    }

    // Saved in a file under persistentDataPath, so a later run sees what an earlier one saved.
    public static class PlayerPrefs
    {
        static Dictionary<string, int> s_values;

        static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); }
        }

        static Dictionary<string, int> Values
        {
            get
            {
                if (s_values == null)
                {
                    s_values = new Dictionary<string, int>();
                    if (File.Exists(FilePath))
                    {
                        foreach (string line in File.ReadAllLines(FilePath))
                        {
                            int tab = line.LastIndexOf('\t');
                            s_values[line.Substring(0, tab)] = int.Parse(line.Substring(tab + 1));
                        }
                    }
                }
                return s_values;
            }
        }

        public static int GetInt(string key, int defaultValue)
        {
            int value;
            return Values.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        /// <summary>
        /// Only Save writes the file, so values set after the last Save are lost when the process
        /// ends, while Unity also writes them when the application quits.
        /// </summary>
        public static void Save()
        {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, int> pair in Values)
            {
                lines.Add(pair.Key + "\t" + pair.Value);
            }
            File.WriteAllLines(FilePath, lines);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine("[Log] " + message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("[Error] " + message);
        }
    }

    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero
        {
            get { return new Vector2(0, 0); }
        }
    }

    public class Texture2D : Object
    {
        readonly int m_width;
        readonly int m_height;
        readonly byte[] m_pixels;

        public Texture2D(int width, int height)
        {
            m_width = width;
            m_height = height;
            m_pixels = new byte[width * height * 4];
        }

        public byte[] EncodeToPNG()
        {
            using (MemoryStream stream = new MemoryStream())
            {
                new ImageWriter().WritePng(m_pixels, m_width, m_height, ColorComponents.RedGreenBlueAlpha, stream);
                return stream.ToArray();
            }
        }
    }

    // Nothing is rendered here: the screen is a blank texture of its size.
    public static class ScreenCapture
    {
        public static Texture2D CaptureScreenshotAsTexture()
        {
            return new Texture2D(Screen.width, Screen.height);
        }
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1080;

        public static int height { get; private set; } = 1920;

        /// <summary>
        /// The fullscreen argument is ignored and the size changes at once, while Unity also
        /// applies the fullscreen mode.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            get { return File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : Environment.MachineName; }
        }

        public static string deviceModel
        {
            get { return Environment.MachineName; }
        }
    }

    public static class Time
    {
        static readonly Stopwatch s_sinceStartup = Stopwatch.StartNew();

        public static float realtimeSinceStartup
        {
            get { return (float)s_sinceStartup.Elapsed.TotalSeconds; }
        }
    }

    public static class Random
    {
        static readonly System.Random s_random = new System.Random();

        public static int Range(int minInclusive, int maxExclusive)
        {
            return s_random.Next(minInclusive, maxExclusive);
        }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> s_assets = new Dictionary<string, Object>();

        // The host's part: what the project's Resources folders hold. A GameObject put here leaves the scene, as a prefab is not in it.
        public static void Add(string path, Object asset)
        {
            GameObject go = asset as GameObject;
            if (!ReferenceEquals(go, null))
                go.LeaveScene(false);
            s_assets[path] = asset;
        }

        public static Object Load(string path)
        {
            Object asset;
            return s_assets.TryGetValue(path, out asset) ? asset : null;
        }
    }

    // A Java class is the stand-in class of the same full name, found among the loaded assemblies.
    public class AndroidJavaClass : IDisposable
    {
        readonly Type m_class;

        public AndroidJavaClass(string className)
        {
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                m_class = assembly.GetType(className);
                if (m_class != null)
                    return;
            }
            throw new TypeLoadException("java.lang.ClassNotFoundException: " + className);
        }

        public void CallStatic(string methodName, params object[] args)
        {
            CallStatic<object>(methodName, args);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return (T)m_class.GetMethod(methodName, BindingFlags.Public | BindingFlags.Static).Invoke(null, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        /// <summary>
        /// Frees nothing here, while Unity's Dispose releases its reference to the Java class.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
