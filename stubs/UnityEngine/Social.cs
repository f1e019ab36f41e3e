// Stand-in for the engine's Social (UnityEngine): the platform leaderboard; records what is reported.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Social
    {
        // (board id, score) and achievement ids, in the order reported.
        public static List<KeyValuePair<string, long>> reportedScores = new List<KeyValuePair<string, long>>();
        public static List<string> reportedProgress = new List<string>();

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            reportedScores.Add(new KeyValuePair<string, long>(board, score));
            if (callback != null) callback(true);
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            reportedProgress.Add(achievementID);
            if (callback != null) callback(true);
        }
    }
}
