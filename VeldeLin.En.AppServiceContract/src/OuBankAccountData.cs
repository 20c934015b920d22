/*
 * Bank account record linked to its owner by the OuId Guid, and to its bank and branch by code
 * strings rather than by Ids.
 */
using System;

namespace VeldeLin.En.AppServiceContract
{
    public class OuBankAccountData
    {
        public System.Guid Id { get; set; }
        public System.Guid OuId { get; set; }
        public String BankCode { get; set; }
        public String BankBrchCode { get; set; }
        public String AccNo { get; set; }
        public String AccName { get; set; }
    }
}
