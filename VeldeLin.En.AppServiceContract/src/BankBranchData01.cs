/*
 * Flat bank branch record, linked to its bank only through the BankCode string.
 */
using System;

namespace VeldeLin.En.AppServiceContract
{
    public class BankBranchData01
    {
        public String Code { get; set; }
        public String BankCode { get; set; }
        public String Name { get; set; }
        public bool IsActive { get; set; }
    }
}
