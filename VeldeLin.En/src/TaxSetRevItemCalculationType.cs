/*
 * Percent is 0, the default for unset fields; Fix is 1.
 */
namespace VeldeLin.En
{
    public enum TaxSetRevItemCalculationType
    {
        Percent, 
        Fix
    }
}
