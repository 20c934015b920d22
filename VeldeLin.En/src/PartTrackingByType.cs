/*
 * None is 0, the default; Lot is 1 and SerialNo 2.
 */
namespace VeldeLin.En
{
    public enum PartTrackingByType
    {
        None, 
        Lot, 
        SerialNo
    }
}
