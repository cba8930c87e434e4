/*
 * Small static helpers: reading a whole file, a local timestamp, parsing a point written as "(x,
 * y)", and a click throttle. The throttle keeps, in one static dictionary shared by every caller,
 * the time of the last click each key let through, measured on Time.realtimeSinceStartup, and
 * checks new clicks against it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

namespace TORVILOR
{
    public static class LBUnityHelper
    {
        static Dictionary<string, float> s_lastClickTimes = new Dictionary<string, float>();

        public static string ReadFileAllText(string path)
        {
            return File.ReadAllText(path);
        }

        public static string GetSystemYMDHMS()
        {
            return DateTime.Now.ToString("yyyyMMddHHmmss");
        }

        // "(x, y)" as Vector2.ToString writes it
        public static Vector2 ParsePositionString(string str)
        {
            // Text with no comma gives zero at once, without parsing, so an empty string does too.
            if (str.IndexOf(',') < 0)
                return Vector2.zero;

            string[] xy = str.Trim('(', ')', ' ').Split(',');
            return new Vector2(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture));
        }

        // true when no click under this key was let through within the last seconds
        public static bool CanClick(string key, float seconds)
        {
            float now = Time.realtimeSinceStartup;
            float lastTime;
            // Example with seconds 0.5: a click at 10.0 passes and records 10.0; one at 10.3 fails
            // and keeps 10.0; one at 10.6 passes and records 10.6.
            if (s_lastClickTimes.TryGetValue(key, out lastTime) && now - lastTime < seconds)
                return false;

            s_lastClickTimes[key] = now;
            return true;
        }
    }
}
