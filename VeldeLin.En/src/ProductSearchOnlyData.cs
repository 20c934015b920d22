/*
 * Holds the reduced set of product fields that ProductData01ToProductSearchOnlyData fills in, plus
 * an autocomplete string.
 */
using System;
using VeldeLin.En;

namespace VeldeLin.En
{
    public class ProductSearchOnlyData
    {
        public Guid? Id { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string RichTextDescription { get; set; }
        public string UnitCode { get; set; }
        public string UnitName { get; set; }
        public bool? IsPackage { get; set; }
        public bool? IsActive { get; set; }

        public string AutoCompleteDisplay
        {
            // Puts Code in brackets, then Name, the same format ProductData01 uses: "[A1] Cup".
            get { return String.Format("[{0}] {1}", this.Code, this.Name); }
        }
        public Guid TaxSetId { get; set; }
    }
}
