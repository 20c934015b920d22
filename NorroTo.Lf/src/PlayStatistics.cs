/*
 * Holds one play's figures for statistics lists: user name, initial bet, win flag, prize, level,
 * difficulty and an optional end time.
 */
using System;

namespace NorroTo.Lf
{
    public class PlayStatistics
    {
        public string UserName { get; set; }
        public decimal InitialBet { get; set; }
        public bool IsWin { get; set; }
        public decimal Prize { get; set; }
        public int Level { get; set; }
        public DifficultyType Difficulty { get; set; }
        public DateTimeOffset? EndTime { get; set; }
    }
}
