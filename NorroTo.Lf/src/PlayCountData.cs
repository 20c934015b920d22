/*
 * Holds play and user counts for an optional date and hour, and formats that hour as a clock time.
 */
using System;

namespace NorroTo.Lf
{
    public class PlayCountData
    {
        public DateTime? PlayDate { get; set; }

        public int? PlayTime { get; set; }

        public int TotalPlays { get; set; }

        public int TotalUser { get; set; }

        public string UsedPlayTime
        {
            get
            {
                // If either the date or the hour is missing, the result is null.
                if (!PlayDate.HasValue || !PlayTime.HasValue)
                {
                    return null;
                }
                else
                {
                    // PlayTime serves as the hour and must be 0 to 23, or the DateTime constructor
                    // throws; 14 gives 02:00 PM in this 12-hour format.
                    return new DateTime(PlayDate.Value.Year, PlayDate.Value.Month, PlayDate.Value.Day, PlayTime.Value, 0, 0).ToString("hh:mm tt");
                }
            }
        }
    }
}
