/*
 * Holds part barcode search values: id, part id, the barcode text, and plain active and main
 * flags.
 */
using System;
using VeldeLin.En;

namespace VeldeLin.En
{
    public class PartBarcodeCriteria01
    {
        public Guid Id { get; set; }
        public Guid PartId { get; set; }
        public string Barcode { get; set; }
        public bool IsActive { get; set; }
        public bool IsMain { get; set; }
    }
}
