// Stand-in for Code Stage's Anti-Cheat Toolkit (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs).
// It is not the real SDK: it keeps the same calls over PlayerPrefs, with every key and value
// obscured (XOR with a fixed key, then Base64) so nothing is stored in plain text.
using System;
using System.Globalization;
using System.Text;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    public static class ObscuredPrefs
    {
        private const string CryptoKey = "e806f6";
        private const string KeyPrefix = "ObscuredPrefs:";

        // Each value is stored with a type letter, so a key read as the wrong type gives the default.
        private const char BoolType = 'b';
        private const char IntType = 'i';
        private const char StringType = 's';

        public static void SetBool(string key, bool value)
        {
            Write(key, BoolType, value ? "1" : "0");
        }

        public static bool GetBool(string key, bool defaultValue = false)
        {
            string value = Read(key, BoolType);
            return value == null ? defaultValue : value == "1";
        }

        public static void SetInt(string key, int value)
        {
            Write(key, IntType, value.ToString(CultureInfo.InvariantCulture));
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            string value = Read(key, IntType);
            int result;
            return value != null && int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out result) ? result : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Write(key, StringType, value ?? string.Empty);
        }

        public static string GetString(string key, string defaultValue = "")
        {
            string value = Read(key, StringType);
            return value ?? defaultValue;
        }

        public static bool HasKey(string key)
        {
            return PlayerPrefs.HasKey(EncryptKey(key));
        }

        /// <summary>
        /// As in the real SDK, this wipes every PlayerPrefs entry, obscured or not.
        /// </summary>
        public static void DeleteAll()
        {
            PlayerPrefs.DeleteAll();
        }

        public static void Save()
        {
            PlayerPrefs.Save();
        }

        private static void Write(string key, char type, string value)
        {
            PlayerPrefs.SetString(EncryptKey(key), Encrypt(type + value));
        }

        /// <summary>
        /// Null when the key is missing, unreadable or of another type.
        /// </summary>
        private static string Read(string key, char type)
        {
            string encryptedKey = EncryptKey(key);
            if (!PlayerPrefs.HasKey(encryptedKey))
            {
                return null;
            }
            string value = Decrypt(PlayerPrefs.GetString(encryptedKey, string.Empty));
            if (string.IsNullOrEmpty(value) || value[0] != type)
            {
                return null;
            }
            return value.Substring(1);
        }

        // A null key (Hint reads one when only one scene is loaded) is taken as the empty key.
        private static string EncryptKey(string key)
        {
            return KeyPrefix + Encrypt(key ?? string.Empty);
        }

        private static string Encrypt(string value)
        {
            return Convert.ToBase64String(Xor(Encoding.UTF8.GetBytes(value)));
        }

        private static string Decrypt(string value)
        {
            try
            {
                return Encoding.UTF8.GetString(Xor(Convert.FromBase64String(value)));
            }
            catch (FormatException)
            {
                return null;
            }
        }

        private static byte[] Xor(byte[] bytes)
        {
            byte[] cryptoKey = Encoding.UTF8.GetBytes(CryptoKey);
            byte[] result = new byte[bytes.Length];
            for (int i = 0; i < bytes.Length; i++)
            {
                result[i] = (byte)(bytes[i] ^ cryptoKey[i % cryptoKey.Length]);
            }
            return result;
        }
    }
}
