/*
 * Carries a ProductId and TaxSetId pair as two non-nullable Guid properties with no logic.
 */
namespace VeldeLin.En.AppServiceContract
{
    public class ProductTaxSetCriteria01
    {
        public System.Guid ProductId { get; set; }
        public System.Guid TaxSetId { get; set; }

        public ProductTaxSetCriteria01()
        {
        }
    }
}
