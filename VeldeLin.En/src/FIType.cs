/*
 * Declares Buying and Selling, implicitly numbered 0 and 1 in order.
 */
namespace VeldeLin.En
{
    public enum FIType
    {
        Buying, 
        Selling
    }
}
