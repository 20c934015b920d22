/*
 * Lists the three states a deposit can be in, each with a fixed integer value.
 */
namespace NorroTo.Core
{
    public enum DepositStatus
    {
        Waiting = 0,
        Accept = 1,
        Reject = 2,
    }
}
