/*
 * Declares four transfer states, valued 0 through 3 by declaration order.
 */
namespace VeldeLin.In
{
    public enum TransferStatus
    {
        Draft,
        Confirmed,
        Transferred,
        Canceled
    }
}
