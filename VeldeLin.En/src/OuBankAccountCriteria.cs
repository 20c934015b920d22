/*
 * Holds search values for OU bank accounts: optional account and OU ids, bank and BankBrchCode
 * codes, and the account number and name. An optional IsAutoComplete flag sits beside the
 * AutoCompleteText search string.
 */
using System;
using VeldeLin.En;

namespace VeldeLin.En
{
    public class OuBankAccountCriteria
    {
        public Guid? Id { get; set; }
        public Guid? OuId { get; set; }
        public string BankCode { get; set; }
        public string BankBrchCode { get; set; }
        public string AccNo { get; set; }
        public string AccName { get; set; }
        public bool? IsAutoComplete { get; set; }
        public string AutoCompleteText { get; set; }
    }
}
