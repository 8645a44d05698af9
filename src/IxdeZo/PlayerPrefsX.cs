// The game's typed PlayerPrefs: bools, dates and string arrays kept as PlayerPrefs values under the same keys.
using System;
using System.Collections.Generic;
using System.Globalization;
using LitJson;
using UnityEngine;

namespace IxdeZo
{
    public static class PlayerPrefsX
    {
        public static bool HasKey(string key)
        {
            return PlayerPrefs.HasKey(key);
        }

        public static void SetString(string key, string value)
        {
            PlayerPrefs.SetString(key, value);
        }

        public static string GetString(string key)
        {
            return PlayerPrefs.GetString(key);
        }

        public static string GetString(string key, string defaultValue)
        {
            return PlayerPrefs.GetString(key, defaultValue);
        }

        public static void SetFloat(string key, float value)
        {
            PlayerPrefs.SetFloat(key, value);
        }

        public static float GetFloat(string key)
        {
            return PlayerPrefs.GetFloat(key);
        }

        /// <summary>Kept as the int 1 or 0.</summary>
        public static void SetBool(string key, bool value)
        {
            PlayerPrefs.SetInt(key, value ? 1 : 0);
        }

        /// <summary>False when the key is missing.</summary>
        public static bool GetBool(string key)
        {
            return PlayerPrefs.GetInt(key, 0) == 1;
        }

        /// <summary>Kept as the date's binary form in text.</summary>
        public static void SetDateTime(string key, DateTime value)
        {
            PlayerPrefs.SetString(key, value.ToBinary().ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>DateTime.MinValue when the key is missing.</summary>
        public static DateTime GetDateTime(string key)
        {
            string text = PlayerPrefs.GetString(key, string.Empty);
            if (string.IsNullOrEmpty(text))
            {
                return DateTime.MinValue;
            }
            return DateTime.FromBinary(long.Parse(text, CultureInfo.InvariantCulture));
        }

        /// <summary>Kept as a JSON array of strings.</summary>
        public static void SetStringArray(string key, string[] value)
        {
            PlayerPrefs.SetString(key, JsonMapper.ToJson(value));
        }

        /// <summary>An empty array when the key is missing.</summary>
        public static string[] GetStringArray(string key)
        {
            string text = PlayerPrefs.GetString(key, string.Empty);
            if (string.IsNullOrEmpty(text))
            {
                return new string[0];
            }
            return JsonMapper.ToObject<string[]>(text);
        }
    }
}
