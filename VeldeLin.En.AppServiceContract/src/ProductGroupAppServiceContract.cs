/*
 * Filter for product group queries; both flags are nullable, so each can be left unset, which is
 * distinct from false.
 */
namespace VeldeLin.En.AppServiceContract
{
    public class ProductGroupCriteria01
    {
        public string Code { get; set; }

        public string ParentProductGroupCode { get; set; }

        public bool? IsRootNode { get; set; }

        public bool? IsActive { get; set; }
    }


}
