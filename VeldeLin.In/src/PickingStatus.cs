/*
 * Declares five picking states, valued 0 through 4 by declaration order.
 */
namespace VeldeLin.In
{
    public enum PickingStatus
    {
        Waiting,
        Picking,
        Done,
        Lack,
        Cancel
    }
}
