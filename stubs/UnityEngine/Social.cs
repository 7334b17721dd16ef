// Plain stand-in for the Unity engine: the Social API, which hands every call to Social.Active.
// Until a platform is activated, that is a local one whose user is signed out and whose
// Authenticate answers false.
using System;

namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile
    {
        string id { get; }
        string userName { get; }
        Texture2D image { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface IScore
    {
        string userID { get; }
        int rank { get; }
        long value { get; }
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback);
        void ReportScore(long score, string board, Action<bool> callback);
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ShowAchievementsUI();
    }
}

namespace UnityEngine
{
    using UnityEngine.SocialPlatforms;

    public static class Social
    {
        static ISocialPlatform active;

        public static ISocialPlatform Active
        {
            get { return active ?? (active = new Local()); }
            set { active = value; }
        }

        public static ILocalUser localUser { get { return Active.localUser; } }
        public static void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback) { Active.LoadUsers(userIDs, callback); }
        public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Active.ReportProgress(achievementID, progress, callback); }
        public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }

        class Local : ISocialPlatform, ILocalUser
        {
            public ILocalUser localUser { get { return this; } }
            public string id { get { return "0"; } }
            public string userName { get { return string.Empty; } }
            public Texture2D image { get { return null; } }
            /// <summary>
            /// Unity's own local platform signs its user in and answers true; this one stays signed
            /// out, so every sign-in and report callback gets false.
            /// </summary>
            public bool authenticated { get { return false; } }
            public void Authenticate(Action<bool> callback) { callback(false); }
            public void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback) { callback(new IUserProfile[0]); }
            public void ReportScore(long score, string board, Action<bool> callback) { if (callback != null) callback(false); }
            public void ReportProgress(string achievementID, double progress, Action<bool> callback) { if (callback != null) callback(false); }
            public void ShowAchievementsUI() { }
        }
    }
}
