/*
 * Holds only the id of the part whose unit conversions are looked up.
 */
using System;
using VeldeLin.En;

namespace VeldeLin.En
{
    public class UnitConversionCriteria01
    {
        public Guid PartId { get; set; }
    }
}
