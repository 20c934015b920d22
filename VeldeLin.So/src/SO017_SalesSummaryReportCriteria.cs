/*
 * Sales summary filters: start and end dates, product group and child group codes with their
 * names, and an OUID. The dates are not nullable, so unset ones hold DateTime.MinValue.
 */
using System;

namespace VeldeLin.So
{
    public class SO017_SalesSummaryReportCriteria
    {
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public string ProductGoupCode { get; set; }
        public string ProductChildGroupCode { get; set; }
        public string ProductGoupCodeName { get; set; }
        public string ProductChildGroupCodeName { get; set; }
        public Guid OUID { get; set; }
    }
}
