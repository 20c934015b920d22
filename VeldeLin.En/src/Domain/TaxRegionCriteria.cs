/*
 * Holds tax region search values: id, name and a default flag that is false unless set.
 */
using VeldeLin.En;
using System;

namespace VeldeLin.En.Domain
{
    public class TaxRegionCriteria
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public bool IsDefault { get; set; }
    }
}
