/*
 * Describes one campaign with its time window, status, redeem details and prize list, and offers
 * read-only views of the start and end times shifted to the machine's local offset.
 */
using System;
using System.Collections.Generic;

namespace NorroTo.Lf
{
    public class CampaignData
    {
        public Guid CampaignId { get; set; }
        public DateTimeOffset StartTime { get; set; }
        public DateTimeOffset EndTime { get; set; }

        public DateTimeOffset LocalStartTime
        {

            get
            {
                // LocalDateTime gives the same instant as local clock time, and the cast attaches
                // the local offset again; for example, 10:00 +00:00 on a +07:00 machine becomes
                // 17:00 +07:00.
                return (DateTimeOffset)StartTime.LocalDateTime;
            }
        }

        public DateTimeOffset LocalEndTime
        {

            get
            {
                return (DateTimeOffset)EndTime.LocalDateTime;
            }
        }

        public string CampaignName { get; set; }
        public decimal MinimumBet { get; set; }
        public CampaignStatus Status { get; set; }
        public string CampaignPicPath { get; set; }

        public string PictureName { get; set; }

        public int? CurrentLevel { get; set; }
        public bool? CanRedeem { get; set; } = null;

        public bool? IsProductRedeem { get; set; }

        public string RedeemProductName { get; set; }

        public decimal? RedeemAmount { get; set; }

        public int? RedeemRank { get; set; }

        public string RedeemProductUnit { get; set; }

        public List<PrizeData> PrizeList { get; set; }

        public CampaignData()
        {
            // PrizeList starts empty rather than null, so prizes can be added without a null
            // check.
            PrizeList = new List<PrizeData>();
        }
    }
}
