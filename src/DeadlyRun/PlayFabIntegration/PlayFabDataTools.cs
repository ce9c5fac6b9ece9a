/*
 * Holds static helpers that map numeric user ids to "deadlyrun"-prefixed PlayFab names and back.
 * They also keep the PlayFab username and Facebook token in PlayerPrefs, and read typed values
 * from a PlayFab user-data dictionary with a default for missing keys.
 */
using System;
using UnityEngine;
using PlayFab;
using PlayFab.ClientModels;
using System.Collections.Generic;
using Facebook.Unity;
using System.Globalization;

namespace DeadlyRun.PlayFabIntegration
{
	public static class PlayFabDataTools
	{
        private const string PLAY_FAB_USER_NAME = "PlayFabUserName";
        private const string FACEBOOK_TOKEN_STRING = "FacebookTokenString";
        private const string FACEBOOK_TOKEN_EXPERATION_TIME = "FacebookTokenExperationTime";

        public static string UserId2PlayFabName(uint ID)
        {
            // Pads to at least six digits without truncating, so 42 becomes "deadlyrun000042" and
            // 1234567 becomes "deadlyrun1234567".
            return "deadlyrun" + ID.ToString().PadLeft(6, '0');

        }

        public static uint PlayFabName2UserId(string playFabName)
        {
            int result = -1;
            
            // Every occurrence of the prefix is removed before parsing. Text that is not a valid
            // int, including values above int.MaxValue, falls to -1.
            result = int.TryParse(playFabName.Replace("deadlyrun", ""), out result) ? result : -1;
            // -1 serves as the failure marker, so the literal name "deadlyrun-1" also throws.
            if (result == -1)
            {
                throw new Exception("Invalid username!");
            }
            return (uint)result;

        }

        public static string GetPlayFabUserNameFromLocalStorage()
        {
            return PlayerPrefs.GetString(PLAY_FAB_USER_NAME);
        }

        public static void SetPlayFabUserNameToLocalStorage(string username)
        {
            PlayerPrefs.SetString(PLAY_FAB_USER_NAME, username);
        }

        public static string GetFacebookTokenStringFromLocalStorage()
        {
            return PlayerPrefs.GetString(FACEBOOK_TOKEN_STRING);
        }

        public static void SetFacebookTokenToLocalStorage(AccessToken token)
        {
            PlayerPrefs.SetString(FACEBOOK_TOKEN_STRING, token.TokenString);
            // The expiry is written with the invariant culture so the read below can parse it the
            // same way on any device locale.
            PlayerPrefs.SetString(FACEBOOK_TOKEN_EXPERATION_TIME, token.ExpirationTime.ToString(CultureInfo.InvariantCulture));

        }

        public static DateTime GetFacebookTokenExperationTime()
        {
            string expDateString = PlayerPrefs.GetString(FACEBOOK_TOKEN_EXPERATION_TIME);
            DateTime dateTime;
            // If the key is missing or the text does not parse, TryParse leaves DateTime.MinValue,
            // which is then returned.
            DateTime.TryParse(expDateString, CultureInfo.InvariantCulture, DateTimeStyles.None, out dateTime);
            return dateTime;

        }

        /// <summary>
        /// These overloads return the default only when the key is absent. A present value is
        /// parsed with the current culture, and malformed text makes Parse throw.
        /// </summary>
        public static DateTime GetValue(Dictionary<String, UserDataRecord> from, string key, DateTime defaultValue)
		{
			return from.ContainsKey(key) ? DateTime.Parse(from[key].Value) : defaultValue;
		}

		public static int GetValue(Dictionary<String, UserDataRecord> from, string key, int defaultValue)
		{
			return from.ContainsKey(key) ? int.Parse(from[key].Value) : defaultValue;
		}

		public static bool GetValue(Dictionary<String, UserDataRecord> from, string key, bool defaultValue)
		{
			return from.ContainsKey(key) ? bool.Parse(from[key].Value) : defaultValue;
		}

		public static string GetValue(Dictionary<String, UserDataRecord> from, string key, string defaultValue)
		{
			return from.ContainsKey(key) ? from[key].Value : defaultValue;
		}
	}
}
