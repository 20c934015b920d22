/*
 * Carries one campaign row for search results, adding read-only local-time views of its start and
 * end and a status text taken from the Translate extension on Status.
 */
using Alrato.Core;
using System;


namespace NorroTo.Lf
{
    public class CampaignSearchOnlyData
    {
        public Guid CampaignId { get; set; }
        public DateTimeOffset StartTime { get; set; }
        public DateTimeOffset EndTime { get; set; }
        /// <summary>
        /// ToLocalTime keeps the same instant but expresses it with the machine's local offset.
        /// </summary>
        public DateTimeOffset DisplayStartTime { get => StartTime.ToLocalTime(); }
        public DateTimeOffset DisplayEndTime { get => EndTime.ToLocalTime(); }
        public string CampaignName { get; set; }
        public decimal MinimumBet { get; set; }
        public CampaignStatus Status { get; set; }
        public string StatusDisplay { get => Status.Translate(); }
    }
}
