/*
 * Declares three order kinds, valued 0, 1 and 2 by declaration order.
 */
namespace VeldeLin.In
{
    public enum OrderType
    {
        Delivery,
        SelfService,
        PickFromShelf
    }
}
