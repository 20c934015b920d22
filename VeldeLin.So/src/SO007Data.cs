/*
 * Holds one printable item row. Quantity, unit price, tax, amount and discount are all nullable.
 * The nullable SequenceNo and SubSequenceNo give its position, and NetTotalWords carries the total
 * as text.
 */
using Alrato.Core.Attribute;
using System;


namespace VeldeLin.So
{
    public class SO007Data
    {
        public String Description { get; set; }
        public String UnitName { get; set; }
        public decimal? Qty { get; set; }
        public decimal? UnitPrice { get; set; }
        public decimal? TaxAmount { get; set; }
        public decimal? Amount { get; set; }
        public string Remark { get; set; }
        public string NetTotalWords { get; set; }
        public decimal? Discount { get; set; }
        public int? SequenceNo { get; set; }
        public int? SubSequenceNo { get; set; }
    }
}
