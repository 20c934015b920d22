/*
 * Holds one campaign's winner entry for statistics, carrying both a product name and an optional
 * prize amount beside the IsProduct flag.
 */
using System;

namespace NorroTo.Lf
{
	public class CampaignWinnerStatisticsData
	{
		public string CampaignPic { get; set; }
		public string CampaignName { get; set; }
		public Guid CampaignId { get; set; }
		public string WinnerName { get; set; }
		public DateTimeOffset? WinnerTime { get; set; }
		public int WinnerLevel { get; set; }
		public DifficultyType Difficulty { get; set; }
		public string ProductName { get; set; }
		public bool IsProduct { get; set; }
		public decimal? PrizeAmount { get; set; }
	}
}
