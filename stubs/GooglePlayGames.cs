// Stand-in for Google Play Games (a sign-in service, not rebuilt): signing in succeeds while online,
// a progress report from a player not signed in is refused, achievements and leaderboard bests are
// kept in memory for the run and printed when shown.
// Not Google's code.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames {
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser {
        public static bool DebugLogEnabled;
        readonly progressBook book = new progressBook();

        public static PlayGamesPlatform Activate() {
            if (!(Social.Active is PlayGamesPlatform)) Social.Active = new PlayGamesPlatform();
            return (PlayGamesPlatform)Social.Active;
        }

        public ILocalUser localUser => this;
        public bool authenticated { get; private set; }

        /// <summary>
        /// Signs in whenever the network is reachable, with no account or sign-in screen, whereas
        /// the real plugin goes through a Google sign-in.
        /// </summary>
        public void Authenticate(Action<bool> callback) {
            authenticated = Application.internetReachability != NetworkReachability.NotReachable;
            if (authenticated) Debug.Log("play games: signed in");
            callback(authenticated);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback) {
            if (!authenticated) {
                Debug.Log("play games: not signed in, achievement " + achievementID + " refused");
                callback(false);
                return;
            }
            book.achievements[achievementID] = Math.Max(book.achievement(achievementID), progress);
            Debug.Log("play games: achievement " + achievementID + " " + book.achievements[achievementID]);
            callback(true);
        }

        public void IncrementAchievement(string achievementID, int steps, Action<bool> callback) {
            book.achievements[achievementID] = book.achievement(achievementID) + steps;
            Debug.Log("play games: achievement " + achievementID + " " + book.achievements[achievementID]);
            callback(true);
        }

        public void ReportScore(long score, string board, Action<bool> callback) {
            book.bests[board] = Math.Max(book.bests.GetValueOrDefault(board), score);
            callback(true);
        }

        /// <summary>
        /// Only logs the achievements kept in memory, whereas the real plugin opens the Play Games
        /// achievements screen.
        /// </summary>
        public void ShowAchievementsUI() {
            Debug.Log("play games: achievements" + (book.achievements.Count == 0 ? " none" : ""));
            foreach (KeyValuePair<string, double> a in book.achievements) Debug.Log("  " + a.Key + " " + a.Value);
        }

        public void ShowLeaderboardUI(string board) {
            Debug.Log("play games: leaderboard " + board + " best " + book.bests.GetValueOrDefault(board));
        }
    }
}

namespace GooglePlayGames.BasicApi {
    // What the service keeps for the signed-in player.
    public class progressBook {
        public Dictionary<string, double> achievements = new Dictionary<string, double>();
        public Dictionary<string, long> bests = new Dictionary<string, long>();
        public double achievement(string id) => achievements.GetValueOrDefault(id);
    }
}
