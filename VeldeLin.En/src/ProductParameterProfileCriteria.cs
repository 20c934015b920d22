/*
 * Holds a single Name value for searching product parameter profiles.
 */
namespace VeldeLin.En
{
    public class ProductParameterProfileCriteria
    {
        public string Name { get; set; }
    }
}
