/*
 * Holds only an optional numeric id for looking up a product parameter.
 */
using VeldeLin.En;

namespace VeldeLin.En
{
    public class ProductParameterCriteria01
    {
        public long? Id { get; set; }
    }
}
