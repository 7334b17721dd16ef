// Plain stand-in for Google Play Games (sign-in, leaderboards, achievements), not the real service.
// The local user signs in unless the host sets SignInFails; scores reported through Social are
// kept per leaderboard in memory, and the host may add other players' scores with AddScore (with no
// name, a player whose profile LoadUsers does not answer, as a deleted or hidden one).
// Scores load for a signed-in user, empty boards too; signed out or offline they answer not valid.
// Callbacks are called at once.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        static PlayGamesPlatform instance;
        public static bool DebugLogEnabled;

        // Host settings: the local player, and whether signing in fails.
        public static string UserId = "player";
        public static string UserName = "Player";
        public static bool SignInFails;

        // What the platform recorded: board -> user -> score, user names, achievement progress,
        // and how often the achievements screen was opened.
        static Dictionary<string, Dictionary<string, long>> boards = new Dictionary<string, Dictionary<string, long>>();
        static Dictionary<string, string> names = new Dictionary<string, string>();
        public static Dictionary<string, double> Achievements = new Dictionary<string, double>();
        public static int AchievementsShown;

        readonly User user = new User();

        public static PlayGamesPlatform Instance { get { return instance; } }

        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            instance = new PlayGamesPlatform();
        }

        public static PlayGamesPlatform Activate()
        {
            if (instance == null)
                instance = new PlayGamesPlatform();
            Social.Active = instance;
            return instance;
        }

        public static void AddScore(string board, string userId, string userName, long value)
        {
            if (!boards.ContainsKey(board))
                boards[board] = new Dictionary<string, long>();
            boards[board][userId] = value;
            if (userName != null)
                names[userId] = userName;
        }

        public ILocalUser localUser { get { return user; } }

        public void SignOut()
        {
            user.authenticated = false;
        }

        // Ranks the board by value, highest first, and answers rowCount rows, centred on the
        // player when asked.
        public void LoadScores(string leaderboardId, LeaderboardStart start, int rowCount, LeaderboardCollection collection, LeaderboardTimeSpan timeSpan, Action<LeaderboardScoreData> callback)
        {
            var data = new LeaderboardScoreData();
            Dictionary<string, long> board;
            // Not valid while signed out or offline: the request can't be made.
            if (!user.authenticated || Application.internetReachability == NetworkReachability.NotReachable)
            {
                callback(data);
                return;
            }
            if (!boards.TryGetValue(leaderboardId, out board))
                board = new Dictionary<string, long>();
            var ranked = board.OrderByDescending(p => p.Value).Select((p, i) => new Score(p.Key, i + 1, p.Value)).ToList();
            int own = ranked.FindIndex(s => s.userID == UserId);
            int first = 0;
            if (start == LeaderboardStart.PlayerCentered && own >= 0)
                first = Math.Max(0, Math.Min(own - rowCount / 2, ranked.Count - rowCount));
            data.Valid = true;
            data.PlayerScore = own >= 0 ? ranked[own] : new Score(UserId, 0, 0);
            data.Scores = ranked.Skip(first).Take(rowCount).ToArray();
            callback(data);
        }

        public void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback)
        {
            callback(userIDs.Where(names.ContainsKey).Select(id => (IUserProfile)new Profile(id, names[id])).ToArray());
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (user.authenticated)
                AddScore(board, UserId, UserName, score);
            if (callback != null)
                callback(user.authenticated);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (user.authenticated)
                Achievements[achievementID] = progress;
            if (callback != null)
                callback(user.authenticated);
        }

        public void ShowAchievementsUI()
        {
            if (user.authenticated)
                AchievementsShown++;
        }

        class Profile : IUserProfile
        {
            public Profile(string id, string userName)
            {
                this.id = id;
                this.userName = userName;
            }

            public string id { get; private set; }
            public string userName { get; private set; }
            // A blank placeholder: no avatars are downloaded.
            public Texture2D image { get; } = new Texture2D(1, 1);
        }

        class User : ILocalUser
        {
            public bool authenticated { get; set; }
            public string id { get { return UserId; } }
            public string userName { get { return UserName; } }
            public Texture2D image { get { return null; } }

            public void Authenticate(Action<bool> callback)
            {
                authenticated = !SignInFails;
                if (authenticated)
                    names[UserId] = UserName;
                callback(authenticated);
            }
        }

        class Score : IScore
        {
            public Score(string userID, int rank, long value)
            {
                this.userID = userID;
                this.rank = rank;
                this.value = value;
            }

            public string userID { get; private set; }
            public int rank { get; private set; }
            public long value { get; private set; }
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public enum LeaderboardStart { TopScores, PlayerCentered }
    public enum LeaderboardCollection { Public, Social }
    public enum LeaderboardTimeSpan { Daily, Weekly, AllTime }

    public class LeaderboardScoreData
    {
        public bool Valid { get; internal set; }
        public IScore PlayerScore { get; internal set; }
        public IScore[] Scores { get; internal set; } = new IScore[0];
    }

    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration();
            }
        }
    }
}
