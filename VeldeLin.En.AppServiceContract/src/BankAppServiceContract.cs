/*
 * Data shapes for banks: BankData01 carries a bank together with its Guid Id, while
 * BankUpdateRequest holds the same three fields without any Id.
 */
using System;

namespace VeldeLin.En.AppServiceContract
{
    public class BankData01
    {
        public String Code { get; set; }
        public String Name { get; set; }
        public bool IsActive { get; set; }
        public System.Guid Id { get; set; }
    }

    public class BankUpdateRequest
    {
        public String Code { get; set; }
        public String Name { get; set; }
        public bool IsActive { get; set; }
    }
}
