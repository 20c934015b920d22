/*
 * Report filters with separate optional date ranges for quotations and sale orders, plus an owner
 * user code. Any nullable bound may stay unset.
 */
using Alrato.Core.Attribute;
using System;


namespace VeldeLin.So
{
    public class SO014_SaleOrderDetailReportCriteria
    {
        public DateTime? QoFromDate { get; set; }
        public DateTime? QoToDate { get; set; }
        public DateTime? SoFromDate { get; set; }
        public DateTime? SoToDate { get; set; }
        public string OwnerUserCode { get; set; }
    }
}
