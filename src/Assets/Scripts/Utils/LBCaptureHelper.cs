/*
 * Keeps one screen capture as a texture and writes it, or any given texture, to disk as PNG.
 * CaptureScreenshot must run first: without a capture, the bool SaveLastScreenshot returns false
 * and the string one returns an empty string.
 */
using System.IO;
using UnityEngine;

namespace TORVILOR
{
    public static class LBCaptureHelper
    {
        static Texture2D s_lastScreenshot;

        // Takes the screen and keeps it as the last screenshot
        public static void CaptureScreenshot()
        {
            // The earlier texture is destroyed before it is replaced, so only one capture is held
            // at a time.
            if (s_lastScreenshot != null)
                Object.Destroy(s_lastScreenshot);
            s_lastScreenshot = ScreenCapture.CaptureScreenshotAsTexture();
        }

        public static void SaveTextureToDisk(Texture2D texture, string path)
        {
            File.WriteAllBytes(path, texture.EncodeToPNG());
        }

        public static bool SaveLastScreenshot(string path)
        {
            if (s_lastScreenshot == null)
                return false;

            SaveTextureToDisk(s_lastScreenshot, path);
            return true;
        }

        public static string SaveLastScreenshot()
        {
            if (s_lastScreenshot == null)
                return "";

            return SaveTextureToTemporaryFolderPath(s_lastScreenshot);
        }

        public static string SaveTextureToTemporaryFolderPath(Texture2D texture)
        {
            // The file goes in the OS temp folder, named from LBUnityHelper.GetSystemYMDHMS() plus
            // .png. The path is returned so the caller can use the file.
            string path = Path.Combine(Path.GetTempPath(), LBUnityHelper.GetSystemYMDHMS() + ".png");
            SaveTextureToDisk(texture, path);
            return path;
        }
    }
}
