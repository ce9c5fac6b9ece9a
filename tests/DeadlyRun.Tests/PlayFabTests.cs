/*
 * Checks two PlayFabDataTools conversions. One is between user ids and zero-padded "deadlyrun"
 * names, where a malformed name throws. The other is GetValue, which parses a record's string into
 * the default's type, or returns the default itself when the key is missing.
 */
using System;
using System.Collections.Generic;
using DeadlyRun.PlayFabIntegration;
using PlayFab.ClientModels;
using Xunit;

namespace DeadlyRun.Tests
{
    public class PlayFabTests : EngineTest
    {
        [Fact]
        public void UserIdsTurnIntoNamesAndBack()
        {
            // 42 is padded to six digits after the prefix, and the reverse parse gives the
            // unsigned 42.
            Assert.Equal("deadlyrun000042", PlayFabDataTools.UserId2PlayFabName(42));
            Assert.Equal(42u, PlayFabDataTools.PlayFabName2UserId("deadlyrun000042"));
            Assert.Equal("Invalid username!", Assert.Throws<Exception>(() => PlayFabDataTools.PlayFabName2UserId("deadlyrunX")).Message);
        }

        [Fact]
        public void GetValueReadsTheRecordOrGivesTheDefault()
        {
            var data = new Dictionary<string, UserDataRecord>
            {
                { "int", new UserDataRecord { Value = "5" } },
                { "bool", new UserDataRecord { Value = "True" } },
                { "string", new UserDataRecord { Value = "text" } },
                { "date", new UserDataRecord { Value = "2030-05-06" } }
            };

            Assert.Equal((5, true, "text"), (PlayFabDataTools.GetValue(data, "int", 0), PlayFabDataTools.GetValue(data, "bool", false),
                PlayFabDataTools.GetValue(data, "string", "")));
            // A date string parses to midnight of that day.
            Assert.Equal(new DateTime(2030, 5, 6), PlayFabDataTools.GetValue(data, "date", DateTime.MinValue));
            // Key "x" is absent, so each call returns its default unchanged.
            Assert.Equal((3, true, "none"), (PlayFabDataTools.GetValue(data, "x", 3), PlayFabDataTools.GetValue(data, "x", true),
                PlayFabDataTools.GetValue(data, "x", "none")));
        }
    }
}
