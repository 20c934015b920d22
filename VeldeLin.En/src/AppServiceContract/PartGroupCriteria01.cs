/*
 * Carries optional filter values for part groups as plain settable properties; only IsActive is
 * nullable, and the empty constructor leaves every string null.
 */
namespace VeldeLin.En.AppServiceContract
{
    public class PartGroupCriteria01
    {
        public string Code { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public System.Nullable<bool> IsActive { get; set; }
        public string ParentPartGroupCode { get; set; }
        public string PartGroupPath { get; set; }

        public PartGroupCriteria01()
        {
        }
    }
}
