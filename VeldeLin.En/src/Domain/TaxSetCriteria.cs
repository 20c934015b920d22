/*
 * Holds tax set search values: id, name, a default flag that starts false, and a tax region id.
 */
using VeldeLin.En;
using System;

namespace VeldeLin.En.Domain
{
    public class TaxSetCriteria
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public bool IsDefault { get; set; }
        public Guid TaxRegionId { get; set; }
    }
}
