/*
 * Either Cash (0) or Credit (1). Being 0, Cash is what unset fields hold.
 */
using Alrato.Core.Attribute;

namespace VeldeLin.So
{
    public enum SaleType
    {
        [LanguageDisplay(Key = "CASH")]
        Cash,

        [LanguageDisplay(Key = "CREDIT")]
        Credit
    }
}
