/*
 * Declares three enums; DiscountType and PaymentType have no members; Normal is 0.
 */
namespace VeldeLin.Fi
{
    public enum DiscountType
    {
    }

    public enum PaymentType
    {
    }

    public enum CalculateMode
    {
        Normal
    }
}
