/*
 * Filters the quotation report by an optional date range and by product group and child group
 * codes, carrying their names alongside.
 */
using Alrato.Core.Attribute;
using System;


namespace VeldeLin.So
{
    public class SO019_QuotationNoSaleOrderReportCriteria
    {
        public DateTime? FromDate { get; set; }
        public DateTime? ToDate { get; set; }

        public string ProductGoupCode { get; set; }
        public string ProductChildGroupCode { get; set; }
        public string ProductGoupCodeName { get; set; }
        public string ProductChildGroupCodeName { get; set; }
    }
}
