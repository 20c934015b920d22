/*
 * Carries one applied tax line: its own id, the source tax id, how it was calculated, a percent,
 * an amount and an optional tax set id.
 */
using System;
using VeldeLin.En;

namespace VeldeLin.En
{
    public class AppliedTaxItemData
    {
        public Guid Id { get; set; }
        public Guid TaxId { get; set; }
        public TaxSetRevItemCalculationType CalculationType { get; set; }
        public decimal Percent { get; set; }
        public decimal Amount { get; set; }
        public Guid? TaxSetId { get; set; }
    }
}
