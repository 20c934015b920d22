/*
 * Holds unit group search values: an optional id, a name and a nullable active flag.
 */
using VeldeLin.En;

namespace VeldeLin.En
{
    public class UnitGroupCriteria01
    {
        public long? Id { get; set; }
        public string Name { get; set; }
        public bool? IsActive { get; set; }
    }
}
