// Stand-in for the PlayFab client API: each call asks the in-memory PlayFabServer and answers its callbacks at once.
using System;
using PlayFab.ClientModels;

namespace PlayFab
{
    public static class PlayFabClientAPI
    {
        // Answers the error callback, if any; a null callback drops the error.
        static void Fail(ErrorCallback errorCallback, string api, string message)
        {
            if (errorCallback != null)
            {
                errorCallback(new PlayFabError { ApiEndpoint = "/Client/" + api, ErrorMessage = message });
            }
        }

        static bool LoggedIn(ErrorCallback errorCallback, string api)
        {
            if (PlayFabServer.loggedInPlayer == null)
            {
                Fail(errorCallback, api, "Must be logged in to call this method");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Here the callbacks run before the call returns, while PlayFab answers later, once its
        /// web request completes.
        /// </summary>
        public static void LoginWithCustomID(LoginWithCustomIDRequest request, Action<LoginResult> resultCallback, ErrorCallback errorCallback)
        {
            string playFabId = PlayFabServer.Login(request.CustomId, request.CreateAccount == true);
            if (playFabId == null)
            {
                Fail(errorCallback, "LoginWithCustomID", "User not found");
                return;
            }
            resultCallback?.Invoke(new LoginResult { PlayFabId = playFabId });
        }

        /// <summary>
        /// No check on the name here; PlayFab refuses names outside 3 to 25 characters, and names
        /// already taken.
        /// </summary>
        public static void UpdateUserTitleDisplayName(UpdateUserTitleDisplayNameRequest request, Action<UpdateUserTitleDisplayNameResult> resultCallback, ErrorCallback errorCallback)
        {
            if (!LoggedIn(errorCallback, "UpdateUserTitleDisplayName"))
            {
                return;
            }
            PlayFabServer.SetDisplayName(PlayFabServer.loggedInPlayer, request.DisplayName);
            resultCallback?.Invoke(new UpdateUserTitleDisplayNameResult { DisplayName = request.DisplayName });
        }

        /// <summary>
        /// The time comes from this device's clock here, while PlayFab returns its server's time.
        /// </summary>
        public static void GetTime(GetTimeRequest request, Action<GetTimeResult> resultCallback, ErrorCallback errorCallback)
        {
            if (!LoggedIn(errorCallback, "GetTime"))
            {
                return;
            }
            resultCallback?.Invoke(new GetTimeResult { Time = DateTime.UtcNow });
        }

        public static void GetTitleData(GetTitleDataRequest request, Action<GetTitleDataResult> resultCallback, ErrorCallback errorCallback)
        {
            if (!LoggedIn(errorCallback, "GetTitleData"))
            {
                return;
            }
            resultCallback?.Invoke(new GetTitleDataResult { Data = PlayFabServer.TitleData() });
        }

        public static void UpdatePlayerStatistics(UpdatePlayerStatisticsRequest request, Action<UpdatePlayerStatisticsResult> resultCallback, ErrorCallback errorCallback)
        {
            if (!LoggedIn(errorCallback, "UpdatePlayerStatistics"))
            {
                return;
            }
            PlayFabServer.UpdateStatistics(PlayFabServer.loggedInPlayer, request.Statistics);
            resultCallback?.Invoke(new UpdatePlayerStatisticsResult());
        }

        public static void GetLeaderboard(GetLeaderboardRequest request, Action<GetLeaderboardResult> resultCallback, ErrorCallback errorCallback)
        {
            if (!LoggedIn(errorCallback, "GetLeaderboard"))
            {
                return;
            }
            // There is no upper bound here; PlayFab caps MaxResultsCount at 100.
            var leaderboard = PlayFabServer.Leaderboard(request.StatisticName, request.StartPosition, request.MaxResultsCount ?? 10);
            resultCallback?.Invoke(new GetLeaderboardResult { Leaderboard = leaderboard, Version = 0 });
        }

        // Without a PlayFabId the window is centred on the logged-in player.
        public static void GetLeaderboardAroundPlayer(GetLeaderboardAroundPlayerRequest request, Action<GetLeaderboardAroundPlayerResult> resultCallback, ErrorCallback errorCallback)
        {
            if (!LoggedIn(errorCallback, "GetLeaderboardAroundPlayer"))
            {
                return;
            }
            string playFabId = string.IsNullOrEmpty(request.PlayFabId) ? PlayFabServer.loggedInPlayer : request.PlayFabId;
            var leaderboard = PlayFabServer.LeaderboardAroundPlayer(playFabId, request.StatisticName, request.MaxResultsCount ?? 10);
            resultCallback?.Invoke(new GetLeaderboardAroundPlayerResult { Leaderboard = leaderboard });
        }
    }
}
