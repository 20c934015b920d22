/*
 * Numbering starts at 1, so the default value 0 names no member.
 */
namespace VeldeLin.En
{
    public enum ProductParameterType
    {
        String = 1, 
        Decimal, 
        Guid, 
        Boolean, 
        DateTime, 
        Date
    }
}
