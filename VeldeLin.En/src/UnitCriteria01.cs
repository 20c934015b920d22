/*
 * Holds unit search values: code, an optional unit group id and unit type, name, decimal ratio and
 * accuracy, a nullable active flag and autocomplete text.
 */
using VeldeLin.En;

namespace VeldeLin.En
{
    public class UnitCriteria01
    {
        public string Code { get; set; }
        public long? UnitGroupId { get; set; }
        public string Name { get; set; }
        public short? UnitType { get; set; }
        public decimal Ratio { get; set; }
        public decimal Accuracy { get; set; }
        public bool? IsActive { get; set; }
        public string AutoCompleteText { get; set; }
    }
}
