/*
 * Lists transaction kinds; the explicit numbers fix each member's integer value.
 */
namespace NorroTo.Core
{
    public enum TransactionType
    {
        Adjust = 0,
        Bet = 1,
        Buy = 2,
        Prize = 3,
        Deposit = 4,
        RegisCoin = 5,
        AdMobCoin = 6
    }
}
