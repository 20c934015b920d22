/*
 * Holds optional filters for finding deposit transactions: a transfer date range, a bank account
 * id, a status and a user name.
 */
using System;

namespace NorroTo.Core
{
    public class DepositTransactionCriteria
    {
        public DateTimeOffset? TransferDateFrom { get; set; }

        public DateTimeOffset? TransferDateTo { get; set; }

        public Guid? OuBankAccountId { get; set; }

        public DepositStatus? Status { get; set; }

        public string UserName { get; set; }
    }
}
