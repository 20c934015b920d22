/*
 * Carries a user's current amount and the points to adjust it by.
 */
namespace NorroTo.Core
{
    public class TransactionAdjustData
    {
        public string UserCode { get; set; }

        public string UserName { get; set; }

        public decimal CurrentAmount { get; set; }

        public decimal PointsToAdjust { get; set; }
    }
}
