/*
 * Sale order states where Draft is 0, Completed is 3 and Canceled is 4. No member has the value 1
 * or 2.
 */
using Alrato.Core.Attribute;

namespace VeldeLin.So
{  
    public enum SaleOrderStatus
    {
        [LanguageDisplay(Key = "DRAFT")]
        Draft, 

        [LanguageDisplay(Key = "COMPLETED")]
        Completed = 3,

        [LanguageDisplay(Key = "CANCELED")]
        Canceled = 4
    }
}
