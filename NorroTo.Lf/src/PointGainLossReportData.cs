/*
 * Holds one play's row for a point gain and loss report: end time, player, raw byte difficulty,
 * highest level, bet, and optional gain and loss.
 */
using System;

namespace NorroTo.Lf
{
    public class PointGainLossReportData
    {
        public DateTimeOffset? EndTime { get; set; }

        public Guid PlayId { get; set; }

        public string PlayerName { get; set; }

        public byte Difficulty { get; set; }

        public int MaxLevel { get; set; }

        public decimal Bet { get; set; }

        public decimal? GainPoint { get; set; }

        public decimal? LossPoint { get; set; }
    }
}
