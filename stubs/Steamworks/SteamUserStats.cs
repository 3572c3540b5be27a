// Stand-in for the Steamworks.NET bindings (Steamworks): achievements, stats and leaderboards kept in memory for the local user.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Steamworks
{
    public static class SteamUserStats
    {
        // The stand-in's own record of the achievements set, for tests to read.
        public static readonly HashSet<string> Achievements = new HashSet<string>();

        // Leaderboards by name; each keeps the best score per user.
        static readonly List<string> boardNames = new List<string>();
        static readonly List<Dictionary<ulong, int>> boards = new List<Dictionary<ulong, int>>();
        static readonly List<LeaderboardEntry_t[]> downloads = new List<LeaderboardEntry_t[]>();

        public static bool SetAchievement(string pchName)
        {
            // This stub accepts any name and returns true, whereas Steam returns false for a name
            // the app does not define or before the user's stats have been received.
            Achievements.Add(pchName);
            Console.WriteLine("Steam: achievement " + pchName + " set");
            return true;
        }

        public static bool StoreStats()
        {
            // This stub only logs, whereas Steam sends the changed stats and achievements to its
            // servers and reports the outcome through a callback.
            Console.WriteLine("Steam: stats stored (" + Achievements.Count + " achievements)");
            return true;
        }

        public static SteamAPICall_t FindLeaderboard(string pchLeaderboardName)
        {
            int index = boardNames.IndexOf(pchLeaderboardName);
            // This stub creates an unknown board, whereas Steam's FindLeaderboard reports it as
            // not found, and only FindOrCreateLeaderboard creates one.
            if (index < 0)
            {
                boardNames.Add(pchLeaderboardName);
                boards.Add(new Dictionary<ulong, int>());
                index = boards.Count - 1;
            }
            return SteamAPI.Complete(new LeaderboardFindResult_t { m_hSteamLeaderboard = new SteamLeaderboard_t((ulong)index + 1), m_bLeaderboardFound = 1 });
        }

        public static SteamAPICall_t UploadLeaderboardScore(SteamLeaderboard_t hSteamLeaderboard, ELeaderboardUploadScoreMethod eLeaderboardUploadScoreMethod, int nScore, int[] pScoreDetails, int cScoreDetailsCount)
        {
            // This stub ignores the score details, whereas Steam stores them with the user's
            // entry.
            var result = new LeaderboardScoreUploaded_t { m_hSteamLeaderboard = hSteamLeaderboard, m_nScore = nScore };
            Dictionary<ulong, int> board = Board(hSteamLeaderboard);
            if (board != null)
            {
                ulong user = SteamFriends.LocalUser.m_SteamID;
                int old;
                bool had = board.TryGetValue(user, out old);
                bool change = !had || nScore > old;
                if (change) board[user] = nScore;
                result.m_bSuccess = 1;
                result.m_bScoreChanged = (byte)(change ? 1 : 0);
                Console.WriteLine("Steam: leaderboard " + boardNames[(int)hSteamLeaderboard.m_SteamLeaderboard - 1] + " score " + nScore + (change ? " kept" : " not better"));
            }
            return SteamAPI.Complete(result);
        }

        public static SteamAPICall_t DownloadLeaderboardEntries(SteamLeaderboard_t hSteamLeaderboard, ELeaderboardDataRequest eLeaderboardDataRequest, int nRangeStart, int nRangeEnd)
        {
            Dictionary<ulong, int> board = Board(hSteamLeaderboard) ?? new Dictionary<ulong, int>();
            LeaderboardEntry_t[] all = board.OrderByDescending(e => e.Value)
                .Select((e, i) => new LeaderboardEntry_t { m_steamIDUser = new CSteamID(e.Key), m_nGlobalRank = i + 1, m_nScore = e.Value })
                .ToArray();
            int first = nRangeStart - 1, last = nRangeEnd - 1;
            if (eLeaderboardDataRequest == ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobalAroundUser)
            {
                int me = Array.FindIndex(all, e => e.m_steamIDUser.m_SteamID == SteamFriends.LocalUser.m_SteamID);
                first = me < 0 ? 0 : me + nRangeStart;
                last = me < 0 ? -1 : me + nRangeEnd;
            }
            first = Math.Max(first, 0);
            LeaderboardEntry_t[] picked = all.Skip(first).Take(Math.Max(0, last - first + 1)).ToArray();
            downloads.Add(picked);
            return SteamAPI.Complete(new LeaderboardScoresDownloaded_t
            {
                m_hSteamLeaderboard = hSteamLeaderboard,
                m_hSteamLeaderboardEntries = new SteamLeaderboardEntries_t((ulong)downloads.Count),
                m_cEntryCount = picked.Length
            });
        }

        public static bool GetDownloadedLeaderboardEntry(SteamLeaderboardEntries_t hSteamLeaderboardEntries, int index, out LeaderboardEntry_t pLeaderboardEntry, int[] pDetails, int cDetailsMax)
        {
            pLeaderboardEntry = default(LeaderboardEntry_t);
            ulong handle = hSteamLeaderboardEntries.m_SteamLeaderboardEntries;
            if (handle < 1 || handle > (ulong)downloads.Count) return false;
            LeaderboardEntry_t[] entries = downloads[(int)handle - 1];
            if (index < 0 || index >= entries.Length) return false;
            pLeaderboardEntry = entries[index];
            return true;
        }

        static Dictionary<ulong, int> Board(SteamLeaderboard_t handle)
        {
            ulong h = handle.m_SteamLeaderboard;
            return h >= 1 && h <= (ulong)boards.Count ? boards[(int)h - 1] : null;
        }
    }

    public struct SteamLeaderboard_t
    {
        public ulong m_SteamLeaderboard;
        public SteamLeaderboard_t(ulong value) { m_SteamLeaderboard = value; }
    }

    public struct SteamLeaderboardEntries_t
    {
        public ulong m_SteamLeaderboardEntries;
        public SteamLeaderboardEntries_t(ulong value) { m_SteamLeaderboardEntries = value; }
    }

    public struct LeaderboardFindResult_t
    {
        public SteamLeaderboard_t m_hSteamLeaderboard;
        public byte m_bLeaderboardFound;
    }

    public struct LeaderboardScoreUploaded_t
    {
        public byte m_bSuccess;
        public SteamLeaderboard_t m_hSteamLeaderboard;
        public int m_nScore;
        public byte m_bScoreChanged;
    }

    public struct LeaderboardScoresDownloaded_t
    {
        public SteamLeaderboard_t m_hSteamLeaderboard;
        public SteamLeaderboardEntries_t m_hSteamLeaderboardEntries;
        public int m_cEntryCount;
    }

    public struct LeaderboardEntry_t
    {
        public CSteamID m_steamIDUser;
        public int m_nGlobalRank;
        public int m_nScore;
    }

    // Only keep-best is asked for; the stand-in keeps the best score.
    public enum ELeaderboardUploadScoreMethod { k_ELeaderboardUploadScoreMethodKeepBest = 1 }

    public enum ELeaderboardDataRequest { k_ELeaderboardDataRequestGlobal, k_ELeaderboardDataRequestGlobalAroundUser }
}
