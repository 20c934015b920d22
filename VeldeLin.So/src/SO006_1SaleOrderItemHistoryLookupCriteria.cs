/*
 * Filters item history lookups by BECode and ProductId.
 */
using Alrato.Core.Attribute;
using System;


namespace VeldeLin.So
{
    public class SO006_1SaleOrderItemHistoryLookupCriteria
    {
        public string BECode { get; set; }
        public Guid ProductId { get; set; }
    }
}
