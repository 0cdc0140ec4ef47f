// Stand-in for the PlayFab game server: accounts, statistics, leaderboards and title data, in memory for the run.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;
using PlayFab.ClientModels;

namespace PlayFab
{
    public static class PlayFabServer
    {
        /// <summary>The environment variable naming the title data file: a flat JSON object of string values.</summary>
        public const string TitleDataVariable = "PLAYFAB_TITLE_DATA";

        // Statistics that the client posts as deltas; the server adds them up. All others keep the highest value.
        static readonly string[] summedStatistics = { "Total Waves", "Enemies Killed", "Money Spent (Daily)", "Challenge Map Kills", "Epic Boss Kills", "Orc Horde Kills" };

        class Score
        {
            public string PlayFabId;
            public int Value;
            public long Order;
        }

        static Dictionary<string, string> displayNames = new Dictionary<string, string>();
        static Dictionary<string, Dictionary<string, Score>> statistics = new Dictionary<string, Dictionary<string, Score>>();
        static long updates;
        internal static string loggedInPlayer;

        /// <summary>Starts an empty server (a new run).</summary>
        public static void Clear()
        {
            displayNames = new Dictionary<string, string>();
            statistics = new Dictionary<string, Dictionary<string, Score>>();
            updates = 0;
            loggedInPlayer = null;
        }

        // The same custom id always gives the same PlayFabId, in every run.
        static string PlayFabIdFor(string customId)
        {
            byte[] hash = SHA256.HashData(Encoding.UTF8.GetBytes(customId));
            return Convert.ToHexString(hash, 0, 8);
        }

        internal static string Login(string customId, bool createAccount)
        {
            if (string.IsNullOrEmpty(customId))
            {
                return null;
            }
            // PlayFab assigns its own id when it creates an account, but this stub derives the id
            // from the custom id, so an account gets the same id again after Clear.
            string id = PlayFabIdFor(customId);
            if (!displayNames.ContainsKey(id))
            {
                if (!createAccount)
                {
                    return null;
                }
                displayNames[id] = null;
            }
            loggedInPlayer = id;
            return id;
        }

        internal static void SetDisplayName(string playFabId, string displayName)
        {
            // This stub accepts any name without a check, whereas PlayFab rejects a display name
            // that is already taken or outside its allowed length.
            displayNames[playFabId] = displayName;
        }

        internal static Dictionary<string, string> TitleData()
        {
            string path = Environment.GetEnvironmentVariable(TitleDataVariable);
            if (string.IsNullOrEmpty(path))
            {
                return new Dictionary<string, string>();
            }
            return JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(path)) ?? new Dictionary<string, string>();
        }

        internal static void UpdateStatistics(string playFabId, List<StatisticUpdate> updateList)
        {
            foreach (StatisticUpdate update in updateList ?? new List<StatisticUpdate>())
            {
                if (!statistics.TryGetValue(update.StatisticName, out Dictionary<string, Score> board))
                {
                    board = new Dictionary<string, Score>();
                    statistics[update.StatisticName] = board;
                }
                int value = update.Value;
                if (board.TryGetValue(playFabId, out Score score))
                {
                    // PlayFab takes each statistic's aggregation (last, min, max or sum) from the
                    // title's statistic settings, but this stub fixes it by name: it sums the
                    // listed statistics, keeps the maximum for the rest, and skips an update that
                    // leaves the value unchanged.
                    value = summedStatistics.Contains(update.StatisticName) ? score.Value + update.Value : Math.Max(score.Value, update.Value);
                    if (value == score.Value)
                    {
                        continue;
                    }
                }
                else
                {
                    score = new Score { PlayFabId = playFabId };
                    board[playFabId] = score;
                }
                score.Value = value;
                score.Order = ++updates;
            }
        }

        // Highest value first; of equal values, the one reached first.
        static List<Score> Ranking(string statisticName)
        {
            if (statisticName == null || !statistics.TryGetValue(statisticName, out Dictionary<string, Score> board))
            {
                return new List<Score>();
            }
            return board.Values.OrderByDescending(s => s.Value).ThenBy(s => s.Order).ToList();
        }

        static List<PlayerLeaderboardEntry> Entries(List<Score> ranking, int start, int count)
        {
            var entries = new List<PlayerLeaderboardEntry>();
            for (int i = Math.Max(0, start); i < ranking.Count && i < start + count; i++)
            {
                entries.Add(new PlayerLeaderboardEntry { Position = i, PlayFabId = ranking[i].PlayFabId, DisplayName = displayNames.GetValueOrDefault(ranking[i].PlayFabId), StatValue = ranking[i].Value });
            }
            return entries;
        }

        internal static List<PlayerLeaderboardEntry> Leaderboard(string statisticName, int startPosition, int maxResultsCount)
        {
            return Entries(Ranking(statisticName), startPosition, maxResultsCount);
        }

        // The window of maxResultsCount entries centred on the player, moved to stay inside the board; empty when the player has no value.
        internal static List<PlayerLeaderboardEntry> LeaderboardAroundPlayer(string playFabId, string statisticName, int maxResultsCount)
        {
            List<Score> ranking = Ranking(statisticName);
            int index = ranking.FindIndex(s => s.PlayFabId == playFabId);
            if (index < 0)
            {
                return new List<PlayerLeaderboardEntry>();
            }
            int start = Math.Max(0, Math.Min(index - maxResultsCount / 2, ranking.Count - maxResultsCount));
            return Entries(ranking, start, maxResultsCount);
        }
    }
}
