/*
 * Holds an SMS record with its text and number; the deposit date, source account and amount are
 * nullable, so each can be absent.
 */
using System;


namespace NorroTo.Core
{
    public class SmsSearchOnlyData
    {
        public Guid Id { get; set; }

        public DateTimeOffset TimeStamp { get; set; }

        public string SmsContent { get; set; }

        public DateTimeOffset? DepositDate { get; set; }

        public string DepositFromAccountNo { get; set; }

        public decimal? DepositAmount { get; set; }

        public string Number { get; set; }
    }

}
