/*
 * Classifies sale order lines. Members are numbered 0 to 4 in declaration order, so inserting one
 * shifts every later stored value.
 */
using Alrato.Core.Attribute;

namespace VeldeLin.So
{
    public enum SaleOrderItemType
    {
        [LanguageDisplay(Key = "PRODUCT")]
        Product,

        [LanguageDisplay(Key = "KIT")]
        Kit,

        [LanguageDisplay(Key = "KIT_ITEM")]
        KitItem,

        [LanguageDisplay(Key = "ITEM_DISCOUNT")]
        ItemDiscount,

        [LanguageDisplay(Key = "OVERALL_DISCOUNT")]
        OverallDiscount

    }
}
