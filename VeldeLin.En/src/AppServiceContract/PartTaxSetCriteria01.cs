/*
 * Pairs a part identifier with a tax set identifier as two non-nullable Guid properties.
 */
namespace VeldeLin.En.AppServiceContract
{
    public class PartTaxSetCriteria01
    {
        public System.Guid PartId { get; set; }
        public System.Guid TaxSetId { get; set; }

        public PartTaxSetCriteria01()
        {
        }
    }
}
