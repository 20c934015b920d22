/*
 * Marks a price list as Sale (0) or Purchase (1), with matching display keys.
 */
using Alrato.Core.Attribute;

namespace VeldeLin.So
{
    public enum PriceListType
    {
        [LanguageDisplay(Key = "SALE", Default = "SALE")]
        Sale,
        [LanguageDisplay(Key = "PURCHASE", Default = "PURCHASE")]
        Purchase
    }
}
