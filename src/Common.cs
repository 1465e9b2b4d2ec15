/*
 * Static helpers for persistent file paths, Currency parsing and a few PlayerPrefs values: the app
 * version, a game session count and the rating state. The rating methods share two keys. RateDone
 * increases the rate count and stores the star value, and PlayerRatedFiveStar reads that value
 * back.
 */
using System;
using System.IO;
using UnityEngine;

namespace LORVAFEN
{
    public static class Common
    {
        private const string AppVersionKey = "app_version";
        private const string GameSessionKey = "game_session";
        private const string RateCountKey = "rate_count";
        private const string RateStarKey = "rate_star";
        private const string StorePageUrl = "market://details?id=com.cynovo.lorvafen";

        public static Currency GetCurrencyByString(string s)
        {
            // Enum.Parse is case-sensitive here and throws on an unknown name, so callers must
            // pass an exact Currency member name.
            return (Currency)Enum.Parse(typeof(Currency), s);
        }

        public static string GetFilePath(string fileName)
        {
            return Path.Combine(Application.persistentDataPath, fileName);
        }

        public static void SavePrefs()
        {
            PlayerPrefs.Save();
        }

        public static void UpdateGameSession()
        {
            // GetInt returns 0 for a missing key, so the first call stores 1. Nothing here calls
            // Save, so the new count waits for a later Save.
            PlayerPrefs.SetInt(GameSessionKey, PlayerPrefs.GetInt(GameSessionKey) + 1);
        }

        public static string GetAppVersion()
        {
            return PlayerPrefs.GetString(AppVersionKey, string.Empty);
        }

        public static void SaveAppVersion(string version)
        {
            PlayerPrefs.SetString(AppVersionKey, version);
        }

        public static int GetRateCount()
        {
            return PlayerPrefs.GetInt(RateCountKey);
        }

        public static bool PlayerRatedFiveStar()
        {
            return PlayerPrefs.GetInt(RateStarKey) == 5;
        }

        public static void RateDone()
        {
            RateDone(5);
        }

        public static void RateDone(int star)
        {
            PlayerPrefs.SetInt(RateCountKey, GetRateCount() + 1);
            PlayerPrefs.SetInt(RateStarKey, star);
            PlayerPrefs.Save();
        }

        public static void GoToStorePage()
        {
            Application.OpenURL(StorePageUrl);
        }
    }
}
