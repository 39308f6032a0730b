/*
 * Adds one string extension that hashes text.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace Business
{
    public static class StringExtension
    {
        /// <summary>
        /// UTF-8 的 MD5，32 位小写十六进制
        /// </summary>
        public static string MD5_Encrypt(this string str)
        {
            // A null string hashes as empty, so null and "" give the same result instead of
            // throwing.
            return Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(str ?? "")));
        }
    }
}
