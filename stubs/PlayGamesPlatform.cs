// Stand-in for the Google Play Games plug-in: its user signs in when asked, and what is reported is
// kept and logged here instead of being sent to the service.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        public static bool DebugLogEnabled;

        string defaultLeaderboard;
        public readonly Dictionary<string, double> Progress = new Dictionary<string, double>();
        public readonly Dictionary<string, long> Scores = new Dictionary<string, long>();

        /// <summary>Makes a new platform Social.Active.</summary>
        public static void Activate() { Social.Active = new PlayGamesPlatform(); }

        public ILocalUser localUser => this;
        public bool authenticated { get; private set; }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            callback(authenticated);
        }

        public void SetDefaultLeaderboardForUI(string leaderboardId) { defaultLeaderboard = leaderboardId; }

        public void SignOut() { authenticated = false; }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            // Progress is stored even when the user is signed out, whereas the plug-in then sends
            // nothing and only calls back false.
            Progress[achievementID] = progress;
            Debug.Log("Play Games: achievement " + achievementID + " at " + progress);
            callback(authenticated);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            Scores[board] = score;
            Debug.Log("Play Games: score " + score + " on " + board);
            callback(authenticated);
        }

        public void ShowLeaderboardUI()
        {
            Scores.TryGetValue(defaultLeaderboard ?? "", out long score);
            Debug.Log("Play Games leaderboard " + defaultLeaderboard + ": " + score);
        }

        public void ShowAchievementsUI()
        {
            Debug.Log("Play Games achievements: " + string.Join(", ", Progress.Keys));
        }
    }
}
