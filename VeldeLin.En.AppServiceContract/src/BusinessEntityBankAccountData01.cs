using System;

namespace VeldeLin.En.AppServiceContract
{
    /// <summary>
    /// A user's own bank account, as it is registered.
    /// </summary>
    public class BusinessEntityBankAccountUpdateRequest
    {
        public bool IsActive { get; set; }
        public String AccountName { get; set; }
        public String AccountNo { get; set; }
        public String BankCode { get; set; }
    }

    /// <summary>
    /// A user's own bank account, as it is read back with its bank's name.
    /// </summary>
    public class BusinessEntityBankAccountData01
    {
        public String AccountName { get; set; }
        public String AccountNo { get; set; }
        public String BankName { get; set; }
    }

    /// <summary>
    /// An operator (OU) account that users transfer into, with what its display needs.
    /// </summary>
    public class OuBankAccountDisplayData
    {
        public Guid Id { get; set; }
        public Guid OuId { get; set; }
        public String AccName { get; set; }
        public String AccNo { get; set; }
        public String BankCode { get; set; }
        public String BankName { get; set; }
        public String BankBranchName { get; set; }
        public String BankLogoPicPath { get; set; }
        public String Description { get; set; }
    }
}
