/*
 * Holds one ranked entry of campaign statistics: name, reached level, difficulty, an optional time
 * and an IsUser flag.
 */
using System;

namespace NorroTo.Lf
{
    public class CampaignStatisticsData
    {
        public int Rank { get; set; }
        public string Name { get; set; }
        public int Level { get; set; }
        public DifficultyType Difficulty { get; set; }
        public DateTimeOffset? DateTime { get; set; }
        public bool IsUser { get; set; }
        public Guid PlayId { get; set; }
    }
}
