/*
 * Holds search values for a bank branch: branch code, bank code, name and a three-state active
 * flag that is true, false or unset.
 */
using VeldeLin.En;

namespace VeldeLin.En
{
    public class BankBranchCriteria01
    {
        public string Code { get; set; }
        public string BankCode { get; set; }
        public string Name { get; set; }
        public bool? IsActive { get; set; }
    }
}
