// Stand-in for the game engine's scripting API: Analytics.CustomEvent and Social (a local user with kept scores).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok, InvalidData }

    public static class Analytics
    {
        // Prints the event with its parameters on one line, e.g. "Analytics: start {stage=3}".
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            if (string.IsNullOrEmpty(customEventName)) return AnalyticsResult.InvalidData;
            IEnumerable<string> pairs = (eventData ?? new Dictionary<string, object>()).Select(p => p.Key + "=" + p.Value);
            Debug.Log("Analytics: " + customEventName + " {" + string.Join(", ", pairs) + "}");
            return AnalyticsResult.Ok;
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile
    {
        string userName { get; }
        string id { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        void Authenticate(Action<bool> callback);
        bool authenticated { get; }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        class LocalUser : ILocalUser
        {
            public string userName { get { return Environment.UserName; } }
            public string id { get { return "local:" + Environment.UserName; } }
            public bool authenticated { get; private set; }

            public void Authenticate(Action<bool> callback)
            {
                authenticated = true;
                Debug.Log("Social: signed in as " + userName);
                if (callback != null) callback(true);
            }
        }

        static readonly LocalUser user = new LocalUser();
        // Best score per leaderboard id, in the order the boards were first reported.
        static readonly Dictionary<string, long> boards = new Dictionary<string, long>();

        public static ILocalUser localUser { get { return user; } }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            long best;
            if (!boards.TryGetValue(board, out best) || score > best) boards[board] = score;
            Debug.Log("Social: score " + score + " reported to " + board);
            if (callback != null) callback(true);
        }

        public static void ShowLeaderboardUI()
        {
            // Only logs each board's best kept score beside the local user's name, where Unity
            // opens the platform's leaderboard screen.
            string rows = boards.Count == 0 ? "no scores" : string.Join(", ", boards.Select(b => b.Key + ": " + user.userName + " " + b.Value));
            Debug.Log("Social: leaderboards UI: " + rows);
        }

        public static void ShowAchievementsUI()
        {
            Debug.Log("Social: achievements UI of " + user.userName + ": no achievements reported");
        }
    }
}
