/*
 * Plain settable filter fields for a product and its group codes; IsRootNode can stay null, while
 * IsHasValue defaults to false.
 */
namespace VeldeLin.En.AppServiceContract
{
    public class ProductGroupCriteria02
    {
        public System.Guid ProductId { get; set; }
        public string ProductCode { get; set; }
        public string ProductGroupCode { get; set; }
        public string ParentProductGroupCode { get; set; }
        public System.Nullable<bool> IsRootNode { get; set; }
        public bool IsHasValue { get; set; }

        public ProductGroupCriteria02()
        {
        }
    }
}
