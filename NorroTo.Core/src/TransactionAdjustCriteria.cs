/*
 * Holds the user code used to look up adjustment data.
 */
namespace NorroTo.Core
{
    public class TransactionAdjustCriteria
    {
        public string UserCode { get; set; }
    }
}
