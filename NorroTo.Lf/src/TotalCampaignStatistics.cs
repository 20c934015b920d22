/*
 * Pairs an overall play count and prize total with campaign statistics entries; the constructor
 * makes the list empty rather than null.
 */
using System.Collections.Generic;

namespace NorroTo.Lf
{
    public class TotalCampaignStatistics
    {
        public int TotalPlay { get; set; }
        public decimal TotalPrize { get; set; }
        public List<CampaignStatisticsData> CampaignStatisticsList { get; set; }
        public TotalCampaignStatistics()
        {
            CampaignStatisticsList = new List<CampaignStatisticsData>();
        }
    }
}
