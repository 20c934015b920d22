/*
 * Filters the summary sale report by an optional date range and a BECode.
 */
using System;

namespace VeldeLin.So
{
    public class SO021_SummarySaleReportCriteria
    {
        public DateTime? FromDate { get; set; }
        public DateTime? ToDate { get; set; }
        public string BECode { get; set; }
    }
}
