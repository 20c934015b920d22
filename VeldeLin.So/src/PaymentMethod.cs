/*
 * Lists two payment methods, Cash as 0 and Credit as 1, each with a short default display text.
 */
using Alrato.Core.Attribute;

namespace VeldeLin.So
{
    public enum PaymentMethod
    {
        [LanguageDisplay(Key = "CASH", Default = "Mny")]
        Cash,             //เงนสด
        [LanguageDisplay(Key = "CREDIT", Default = "Crdt")]
        Credit      //บตร
    }
}
