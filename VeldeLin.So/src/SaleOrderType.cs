/*
 * Distinguishes Quotation (0), SaleOrder (1) and SaleOrderServicePoint (2), whose display key is
 * SALE_ORDER_WARRANTY.
 */
using Alrato.Core.Attribute;

namespace VeldeLin.So
{
    public enum SaleOrderType
    {
        [LanguageDisplay(Key = "QUOTATION")]
        Quotation,
        [LanguageDisplay(Key = "SALE_ORDER")]
        SaleOrder,
        [LanguageDisplay(Key = "SALE_ORDER_WARRANTY")]
        SaleOrderServicePoint
    }
}
