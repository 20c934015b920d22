/*
 * Describes one past transaction with its source, type, amount and creating user; two display
 * properties are derived from these on each read.
 */
using System;

using Alrato.Core;

namespace NorroTo.Core
{
    public class TransactionAdjustSearchOnlyData
    {

        public DateTimeOffset TransactionDateTime { get; set; }

        /// <summary>
        /// Same instant as TransactionDateTime, with the offset shifted to the local time zone.
        /// </summary>
        public DateTimeOffset DisplayTransactionDateTime { get { return TransactionDateTime.ToLocalTime(); } }

        public string TransactionSource { get; set; }

        public TransactionType TransactionType { get; set; }

        public string TransactionTypeDisplay { get { return TransactionType.Translate(); } }

        public decimal Amount { get; set; }

        public string CreatedByUser { get; set; }
    }
}
