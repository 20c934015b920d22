/*
 * Holds one product row of a sales summary. Quantity and amount are split into POS and SO figures,
 * with totals beside them, and last-sale dates are kept for each and overall.
 */
using System;

namespace VeldeLin.So
{
    public class SO017_SalesSummaryReportData
    {
        public long? RowNum { get; set; }
        public string GroupName { get; set; }
        public string SubGroupName { get; set; }
        public string ProductCode { get; set; }
        public string ProductName { get; set; }
        public string UnitName { get; set; }
        public decimal? LastCost { get; set; }
        public decimal? Price { get; set; }
        public decimal? BalanceQty { get; set; }
        public decimal? FutureQty { get; set; }
        public decimal? POSQty { get; set; }
        public decimal? POSAmount { get; set; }
        public decimal? SOQty { get; set; }
        public decimal? SOAmount { get; set; }
        public decimal? TotalQty { get; set; }
        public decimal? TotalAmount { get; set; }
        /// <summary>
        /// POSLastSell, SOLastSell and LastSell are stored independently; the class does not pick
        /// the later of the first two.
        /// </summary>
        public DateTime? POSLastSell { get; set; }
        public DateTime? SOLastSell { get; set; }
        public DateTime? LastSell { get; set; }
    }
}
