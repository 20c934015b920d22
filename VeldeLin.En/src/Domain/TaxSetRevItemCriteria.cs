/*
 * Holds search values for one tax set revision item: name, a float amount, an ordinal, a byte
 * calculation type, and the ids of its tax, its revision and a parent item.
 */
using VeldeLin.En;
using System;

namespace VeldeLin.En.Domain
{
    public class TaxSetRevItemCriteria
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public float Amount { get; set; }
        public int Ordinal { get; set; }
        public byte CalculationType { get; set; }
        public Guid TaxId { get; set; }
        public Guid TaxSetRevId { get; set; }
        public Guid ParentTaxSetRevItemId { get; set; }
    }
}
