/*
 * Holds ProductId and TaxSetId as plain non-nullable Guids; the constructor sets neither value.
 */
namespace VeldeLin.En.AppServiceContract
{
    public class Product_TaxSetCriteria01
    {
        public System.Guid ProductId { get; set; }
        public System.Guid TaxSetId { get; set; }

        public Product_TaxSetCriteria01()
        {
        }
    }
}
