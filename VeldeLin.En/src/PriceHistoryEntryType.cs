/*
 * Manual is 0, so a default-initialized field reads Manual; System is 1.
 */
namespace VeldeLin.En
{
    public enum PriceHistoryEntryType
    {
        Manual, 
        System
    }
}
