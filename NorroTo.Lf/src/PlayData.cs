/*
 * Holds the state of one play: optional campaign, difficulty, level, bet, status, total prize, a
 * list of decimal prizes and a list of reveal records.
 */
using System;
using System.Collections.Generic;

namespace NorroTo.Lf
{
    public class PlayData
    {
        public Guid? CampaignId { get; set; }

        public int CurrentLevel { get; set; }

        public DifficultyType Difficulty { get; set; }

        public decimal InitialBet { get; set; }

        public Guid PlayId { get; set; }

        public Guid PlayItemId { get; set; }

        public List<decimal> PrizeList { get; set; }

        public List<RevealData> RevealData { get; set; }

        public PlayStatus Status { get; set; }

        public decimal TotalPrize { get; set; }

        public PlayData()
        {
            // Only PrizeList is created here; RevealData starts null.
            PrizeList = new List<decimal>();
        }
    }
}
