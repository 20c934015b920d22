/*
 * Holds one product line of the quotation report, tied to its QuotationNo, with unit price,
 * quantity, DiscountUnitPrice, UnitPriceIncDiscount and TotalPrice. Each property wraps a private
 * nullable field with no logic. Every figure is therefore stored as supplied, and none is computed
 * from the others.
 */
using Alrato.Core.Attribute;
using System;


namespace VeldeLin.So
{
    public class SO019_QuotationNoSaleOrderReportData
    {
        private Int64? rowNum;

        public Int64? RowNum
        {
            get { return rowNum; }
            set { rowNum = value; }
        }

        private String code;

        public String Code
        {
            get { return code; }
            set { code = value; }
        }
        private String name;

        public String Name
        {
            get { return name; }
            set { name = value; }
        }
        private Decimal? unitPrice;

        public Decimal? UnitPrice
        {
            get { return unitPrice; }
            set { unitPrice = value; }
        }
        private Decimal? qty;

        public Decimal? Qty
        {
            get { return qty; }
            set { qty = value; }
        }
        /// <summary>
        /// Nothing links these price fields. If Qty is changed after TotalPrice is set, TotalPrice
        /// keeps its old value until set again.
        /// </summary>
        private Decimal? discountUnitPrice;

        public Decimal? DiscountUnitPrice
        {
            get { return discountUnitPrice; }
            set { discountUnitPrice = value; }
        }
        private Decimal? unitPriceIncDiscount;

        public Decimal? UnitPriceIncDiscount
        {
            get { return unitPriceIncDiscount; }
            set { unitPriceIncDiscount = value; }
        }
        private Decimal? totalPrice;

        public Decimal? TotalPrice
        {
            get { return totalPrice; }
            set { totalPrice = value; }
        }

        private String quotationNo;

        public String QuotationNo
        {
            get { return quotationNo; }
            set { quotationNo = value; }
        }
    }
}
