/*
 * Two single-member enums; each member is 0, the default value.
 */
namespace VeldeLin.Tr
{
    public enum DeliveryItemStatus
    {
        Completed
    }

    public enum DeliveryRoundType
    {
        Confirmed
    }
}
