/*
 * Holds a single Name value for searching part replacements.
 */
namespace VeldeLin.En
{
    public class PartReplacementCriteria
    {
        public string Name { get; set; }
    }
}
