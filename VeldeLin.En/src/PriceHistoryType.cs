/*
 * Four values numbered 0 to 3 in order, Inquiry through ReceiptCash.
 */
namespace VeldeLin.En
{
    public enum PriceHistoryType
    {
        Inquiry, 
        Order, 
        Invoice, 
        ReceiptCash
    }
}
