/*
 * Describes one coin transaction with its type, date, amount and source text.
 */
using System;

using Alrato.Core;

namespace NorroTo.Core
{
    public class ScTransactionData
    {
        public TransactionType TransactionType { get; set; }

        /// <summary>
        /// Computed on each read by passing TransactionType to Translate.
        /// </summary>
        public string DisplayTransactionType { get { return TransactionType.Translate(); } }

        public DateTimeOffset TransactionDate { get; set; }

        public decimal Amount { get; set; }

        public string TransactionSource { get; set; }
    }
}
