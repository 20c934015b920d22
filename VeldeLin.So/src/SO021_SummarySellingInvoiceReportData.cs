/*
 * Holds one customer's invoice count and totals, split into non-VAT, VAT and overall sums, plus an
 * FIType stored as a byte.
 */
using Alrato.Core;
using Alrato.Core.Attribute;
using VeldeLin.En;

namespace VeldeLin.So
{
    public class SO021_SummarySellingInvoiceReportData
    {
        public string BECode { get; set; }
        public string BEName { get; set; }
        public int InvoiceDoc { get; set; }
        public decimal SumTotalNonVat { get; set; }
        public decimal SumTotalVat { get; set; }
        public decimal SumTotal { get; set; }

        public byte FITypeValue { get; set; }
        /// <summary>
        /// Each read casts FITypeValue to FIType and calls Translate, so the text follows the
        /// current byte.
        /// </summary>
        public string FITypeDisplay { get { return ((FIType)FITypeValue).Translate(); } }
    }
}
