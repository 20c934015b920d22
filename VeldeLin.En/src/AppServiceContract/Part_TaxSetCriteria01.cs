/*
 * Carries a PartId and TaxSetId pair as plain non-nullable Guid properties without logic.
 */
namespace VeldeLin.En.AppServiceContract
{
    public class Part_TaxSetCriteria01
    {
        public System.Guid PartId { get; set; }
        public System.Guid TaxSetId { get; set; }

        public Part_TaxSetCriteria01()
        {
        }
    }
}
