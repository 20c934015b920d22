/*
 * Lists transaction search categories, each with a fixed integer value.
 */
namespace NorroTo.Core
{
    public enum TransactionSearchType
    {
        Default = 0,
        DepositAndBuy = 1,
        Game = 2,
        Campaign = 3,
        Reward = 4,
    }
}
