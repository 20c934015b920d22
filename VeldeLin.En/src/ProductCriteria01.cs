/*
 * Holds the search values for products: id and code fields, descriptive text, and brand, unit,
 * part and product group filters, plus many flags. Nullable flags such as CanBuy, IsActive and
 * HasStock can be true, false or null. Plain bool flags such as IsAdvanceSearch and
 * IsSearchByBarCode always hold a value and default to false.
 */
using System;
using VeldeLin.En;

namespace VeldeLin.En
{
	public class ProductCriteria01
	{
		public Guid? Id { get; set; }
		public string Code { get; set; }
		public string Name { get; set; }
		public string Description { get; set; }
		public string Model { get; set; }
		public bool? CanBuy { get; set; }
		public bool? CanSell { get; set; }
		public bool? IsPackage { get; set; }
		public string Barcode { get; set; }
		public long? BrandId { get; set; }
		public string UnitCode { get; set; }
		public Guid? PartId { get; set; }
		public string PartCode { get; set; }
		/// <summary>
		/// Quantity is a whole number here, a long rather than a decimal.
		/// </summary>
		public long? Quantity { get; set; }
        public bool? DisplayPhoto { get; set; }
        public bool? IsActive { get; set; }
        public bool? IsHasPart { get; set; }
        public string ProductGroupCode { get; set; }
        public bool? NotFreight { get; set; }
        public bool IsAdvanceSearch { get; set; }
        public bool IsFromTransfer { get; set; }
        public bool? HasStock { get; set; }
        public bool IsDefaultBuy { get; set; }
        public bool IsSearchByBarCode { get; set; }
        public string Code2 { get; set; }
        public string Code3 { get; set; }
        public string DefaultParentProductGroupCode { get; set; }
        public string DefaultProductGroupCode { get; set; }
        public string BrandName { get; set; }
        public string AutoCompleteText { get; set; }
        public bool IsProductSearch { get; set; }
    }
}
