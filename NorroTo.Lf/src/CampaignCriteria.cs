/*
 * Holds optional filters for a campaign search; every field is nullable, so any of them can stay
 * unset.
 */
using System;

namespace NorroTo.Lf
{
	public class CampaignCriteria
	{
		public DateTimeOffset? StartTime { get; set; }
		public DateTimeOffset? EndTime { get; set; }
		public string Name { get; set; }
		public decimal? MinimumBet { get; set; }
		public CampaignStatus? Status { get; set; }
	}
}
