/*
 * Holds unit conversion values for a part: a destination unit code, a short unit type, a decimal
 * ratio and accuracy, and an active flag.
 */
using System;
using VeldeLin.En;

namespace VeldeLin.En
{
    public class PartConversionCriteria01
    {
        public Guid PartId { get; set; }
        public string DestinationUnitCode { get; set; }
        public short UnitType { get; set; }
        public decimal Ratio { get; set; }
        public decimal Accuracy { get; set; }
        public bool IsActive { get; set; }
    }
}
