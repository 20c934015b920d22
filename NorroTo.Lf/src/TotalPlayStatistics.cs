/*
 * Pairs an overall play count and prize total with per-play statistics and an optional LastQuery
 * time; the list starts empty rather than null.
 */
using System;
using System.Collections.Generic;

namespace NorroTo.Lf
{
    public class TotalPlayStatistics
    {
        public DateTimeOffset? LastQuery { get; set; }
        public int TotalPlay { get; set; }
        public decimal TotalPrize { get; set; }
        public List<PlayStatistics> PlayStatisticsList { get; set; }

        public TotalPlayStatistics()
        {
            PlayStatisticsList = new List<PlayStatistics>();
        }
    }
}
