// Stand-in for the Cashplay real-money tournament SDK. Not the real SDK: nothing is paid; it is
// available only when a test says so, and it records what the game reports. The SDK's enums
// (GameResult, ErrorCode) are in src/Cashplay/Cashplay_Generic.cs.
using System.Collections.Generic;

namespace Cashplay
{
    /// <summary>
    /// The game's side of a tournament game.
    /// </summary>
    public static class Client
    {
        public static bool IsAvailable { get; set; }
        /// <summary>Scores reported by ReportGameFinish, in order.</summary>
        public static readonly List<int> Reports = new List<int>();
        public static int Forfeits { get; private set; }

        public static void ReportGameFinish(int score)
        {
            Reports.Add(score);
        }

        public static void ForfeitGame()
        {
            Forfeits++;
        }

        public static void Reset()
        {
            IsAvailable = false;
            Reports.Clear();
            Forfeits = 0;
        }
    }
}
