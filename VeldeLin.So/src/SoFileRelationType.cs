/*
 * Numbers file relation kinds from 4001. SOReceiptCashFileAttach and SOInvoiceFileAttach both
 * equal 4012, so they compare equal and a stored 4012 cannot tell them apart.
 */
namespace VeldeLin.So
{
    public enum SoFileRelationType
    {
        Doc = 4001,
        Excel = 4002,
        Jpeg = 4003,
        Pdf = 4004,
        SaleOrderFileAttach = 4005,
        PromotionFileAttach = 4010,
        TransferConfirmationSlip = 4011,
        SOReceiptCashFileAttach = 4012,
        SOInvoiceFileAttach = 4012,
        SOReceiptFileAttach = 4013,
        SOInvoiceAdjustFileAttach = 4014,
        SOTransferFileAttach = 4016,
        SOWhtDocumentFileAttach=4017
    }
}
