/*
 * Holds product barcode search values: id, product id, barcode text, and plain active and main
 * flags that default to false.
 */
using System;
using VeldeLin.En;

namespace VeldeLin.En
{
    public class ProductBarcodeCriteria01
    {
        public Guid Id { get; set; }
        public Guid ProductId { get; set; }
        public string Barcode { get; set; }
        public bool IsActive { get; set; }
        public bool IsMain { get; set; }
    }
}
