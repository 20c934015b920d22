/*
 * Holds holiday group search values: just a code and a name.
 */
using VeldeLin.En;

namespace VeldeLin.En
{
    public class HolidayGroupCriteria01
    {
        public string Code { get; set; }
        public string Name { get; set; }
    }
}
