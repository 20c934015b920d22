/*
 * Holds one flat row per receipt item. Receipt fields such as No, InvoiceDate, customer data and
 * totals repeat on every product line, which is placed by SequenceNo and SubSequenceNo.
 */
using System;

namespace VeldeLin.So
{
    public class SO018_ReceiptCashSummaryReportData
    {

        public string MachineCode { get; set; }

        public string No { get; set; }
        public DateTime InvoiceDate { get; set; }
        public int? SequenceNo { get; set; }
        public int? SubSequenceNo { get; set; }
        /// <summary>
        /// Kept as a raw nullable byte rather than the DiscountType enum used on order data, so it
        /// must be cast to read it as that type.
        /// </summary>
        public byte? DiscountType { get; set; }

        public String ProductCode { get; set; }
        public string ProductName { get; set; }
        public decimal? Qty { get; set; }
        public string UnitCode { get; set; }
        public string UnitName { get; set; }
        public decimal? UnitPrice { get; set; }
        public decimal? ItemTotalPrice { get; set; }
        public decimal? TotalPrice { get; set; }
        public decimal? OverallDiscount { get; set; }
        public decimal? TotalTax { get; set; }
        /// <summary>
        /// A plain bool, so it is false unless set.
        /// </summary>
        public bool IsCancel { get; set; }

        public string CustomerName { get; set; }
        public string CustomerAddress { get; set; }
        public string CustomerTaxID { get; set; }

        public string CompleteNo { get; set; }
    }
}
