using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DeadlyRun.Analytics;
using DeadlyRun.Core.Players;
using DeadlyRun.PlayFabIntegration;
using PlayFab.ClientModels;
using Xunit;
using static PlayFab.PlayFabClientAPI;

namespace DeadlyRun.Tests;

/// <summary>LeaderboardModel over the back end's "Experience" leaderboard, for a logged-in player.</summary>
public class LeaderboardTests : PlayerTest
{
    private static int band = 1 << 24;
    private static LeaderboardModel Model => LeaderboardModel.Instance;

    public LeaderboardTests() => Make<PlayFabFriendsList>();

    /// <summary>Ranks players above all before, the logged-in one at the place (from 1); gives (id, name, head, exp) in rank order.</summary>
    private static List<(string, string, int, int)> Rank(int count, int mine)
    {
        band += 1000;
        var ranking = new List<(string, string, int, int)>();
        for (var place = 1; place <= count; place++)
        {
            var exp = band - place;
            var name = "P" + place;
            if (place == mine)
            {
                Profile.Level.AddExp(exp, CurrencyItemType.Tutorial);
                ranking.Add((PlayFabManager.Instance.PlayFabId, Profile.Data.DisplayName, 0, exp));
                continue;
            }
            ranking.Add((AsPlayer(name + Guid.NewGuid(), id =>
            {
                UpdateUserData(new UpdateUserDataRequest { Data = new Dictionary<string, string> { { "DisplayName", name }, { "HeadIndex", $"{place}" } } }, null, null);
                UpdatePlayerStatistics(new UpdatePlayerStatisticsRequest { Statistics = new List<StatisticUpdate> { new StatisticUpdate { StatisticName = "Experience", Value = exp } } }, null, null);
            }), name, place, exp));
        }
        return ranking;
    }

    private static (string, string, int, int) Row(PlayFabFriend f) => (f.PlayFabId, f.DisplayName, f.HeadIndex, f.Exp);

    [Theory]
    [InlineData(3, 10)]
    [InlineData(9, 13)]
    [InlineData(16, 18)]
    public async Task InsideTheTopTopRunsFourPastThePlayerWithoutNeighbors(int place, int length)
    {
        var ranking = Rank(20, place);
        await Model.AsyncUpdateLeaderboard();
        Assert.Equal(ranking.Take(length), Model.Top.Select(Row));
        Assert.Null(Model.Neighbors);
    }

    [Fact]
    public async Task OutsideTheTopComeTheTopTenAndThePlayersAroundThePlayer()
    {
        var ranking = Rank(30, 25);
        await Model.AsyncUpdateLeaderboard();
        Assert.Equal(ranking.Take(10), Model.Top.Select(Row));
        Assert.Equal(ranking.Skip(20).Take(9), Model.Neighbors.Select(Row));
        Assert.Equal(20, Model.NeighborsStartPosition);
    }

    [Fact]
    public async Task AFailedRequestFailsTheTask()
    {
        ForgetAllCredentials();
        var e = await Assert.ThrowsAsync<Exception>(Model.AsyncUpdateLeaderboard);
        Assert.Equal("Must be logged in to call this method", e.Message);
    }
}
