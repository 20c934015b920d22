/*
 * Holds one payment line of a receipt. ReceiptId links it to the receipt, PaymentType picks the
 * method, and Amount gives the sum. The bank names and codes, ChequeNo and the nullable ChequeDate
 * can stay unset.
 */
using Alrato.Core.Attribute;
using System;

namespace VeldeLin.So
{
    public class POSPaymentData
    {
        public Guid Id { get; set; }
        public Guid ReceiptId { get; set; }
        public PaymentMethod PaymentType { get; set; }

        public string BankCode { get; set; }
        
        public string BankName { get; set; }

        public string BankBranchCode { get; set; }

        public string BankBranchName { get; set; }

        public string ChequeNo { get; set; }

        public DateTime? ChequeDate { get; set; }

        public decimal Amount { get; set; }
    }
}
