using System;
using System.Security.Cryptography;
using System.Text;

namespace TORVILOR
{
    public static class CryptUtils
    {
        // hex MD5 of the string's UTF-8 bytes
        public static string Md5(string str)
        {
            return Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(str)));
        }
    }
}
