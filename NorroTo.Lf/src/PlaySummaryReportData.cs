/*
 * Holds one play's row for a summary report, with difficulty kept as a raw byte, per-choice
 * correctness flags, and a text form of CreatedDate built by a private formatter.
 */
using System;

namespace NorroTo.Lf
{
    public class PlaySummaryReportData
    {
        public DateTimeOffset? EndDate { get; set; }

        public DateTimeOffset? CreatedDate { get; set; }
        public string DisplayCreatedDate { get => IsDateTimeNotNull(); }

        public Guid PlayId { get; set; }

        public string PlayerName { get; set; }

        public byte Difficulty { get; set; }

        public int Level { get; set; }

        public bool? IsCorrect { get; set; }

        public int? Choose { get; set; }

        public bool Is1Correct { get; set; }

        public bool Is2Correct { get; set; }

        public bool? Is3Correct { get; set; }

        private string IsDateTimeNotNull()
        {
            string data;

            // Uses the value's own clock fields with no time-zone shift; "00" pads to two digits
            // but keeps a four-digit year whole, so 5 March 2024 09:07:03 gives "05/03/2024
            // 09:07:03" with a 24-hour hour.
            if (CreatedDate.HasValue)
            {
                var day = CreatedDate.Value.Day.ToString("00");
                var month = CreatedDate.Value.Month.ToString("00");
                var year = CreatedDate.Value.Year.ToString("00");
                var hour = CreatedDate.Value.Hour.ToString("00");
                var minute = CreatedDate.Value.Minute.ToString("00");
                var second = CreatedDate.Value.Second.ToString("00");
                data = day + "/" + month + "/" + year + " " + hour + ":" + minute + ":" + second;
            }
            else
            {
                // A missing date gives an empty string, not null.
                data = string.Empty;
            }

            return data;
        }
    }
}
