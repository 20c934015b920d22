/*
 * Filters receipt cash reports by an optional date range and a machine code.
 */
using System;

namespace VeldeLin.So
{
    public class SO018_ReceiptCashSummaryReportCriteria
    {
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }

        public string MachineCode { get; set; }

    }
}
