/*
 * Either Sales (0) or SellOnCredit (1), each with its own display key.
 */
using Alrato.Core.Attribute;

namespace VeldeLin.So
{
    public enum SellType
    {
        [LanguageDisplay(Key = "SALES")]
        Sales,
        [LanguageDisplay(Key = "SELL_ON_CREDIT")]
        SellOnCredit
    }
}
