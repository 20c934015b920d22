/*
 * Holds tax set revision search values: id, non-nullable start and end dates, and a tax set id.
 */
using VeldeLin.En;
using System;

namespace VeldeLin.En.Domain
{
    public class TaxSetRevCriteria
    {
        public Guid Id { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public Guid TaxSetId { get; set; }
    }
}
