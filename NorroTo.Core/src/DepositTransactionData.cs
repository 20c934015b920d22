/*
 * Carries one deposit transaction with the customer's account details, the receiving bank account,
 * the amount, the status and an optional attached SMS record. The display properties are computed
 * on each read rather than stored, so they always follow the current deposit time, submit time and
 * status.
 */
using System;

using Alrato.Core;

namespace NorroTo.Core
{
    public class DepositTransactionData
    {
        public Guid Id { get; set; }

        public DateTimeOffset DepositDateTime { get; set; }

        public DateTimeOffset SubmitDateTime { get; set; }

        /// <summary>
        /// ToLocalTime keeps the same instant but shifts the offset to the time zone of the machine
        /// running the code.
        /// </summary>
        public DateTimeOffset DisplayDepositDateTime { get { return DepositDateTime.ToLocalTime(); } }

        public DateTimeOffset DisplaySubmitDateTime { get { return SubmitDateTime.ToLocalTime(); } }

        public string UserCode { get; set; }

        public string UserName { get; set; }

        public string CustomerBankName { get; set; }

        public decimal Amount { get; set; }

        public Guid OuBankAccountId { get; set; }

        public string OuBankName { get; set; }

        public string OuAccountNo { get; set; }

        public string OuAccountName { get; set; }

        public string CustomerAccountNo { get; set; }

        public string CustomerAccountName { get; set; }

        public DepositStatus Status { get; set; }

        public string Description { get; set; }

        public string StatusDisplay { get { return Status.Translate(); } }

        public string Comment { get; set; }

        public string Tel { get; set; }

        public SmsSearchOnlyData smsData { get; set; }
    }
}
