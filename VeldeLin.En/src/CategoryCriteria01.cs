/*
 * Holds category search values: code, name, a nullable active flag and a category group code.
 */
using VeldeLin.En;

namespace VeldeLin.En
{
    public class CategoryCriteria01
    {
        public string Code { get; set; }
        public string Name { get; set; }
        public bool? IsActive { get; set; }
        public string CategoryGroupCode { get; set; }
    }
}
