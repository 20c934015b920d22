/*
 * Holds a product's stock record as plain settable properties, derives several read-only display
 * strings from Code and Name, and converts itself into a ProductData01. The part tracking type is
 * stored only as a nullable byte, and PartTrackingByType is a typed view cast to and from that
 * byte. The conversion copies a subset of the fields, so values held only in the other properties
 * stay behind on this object.
 */
using System;
using VeldeLin.En;

namespace VeldeLin.In
{
    public class ProductStockData
    {
        public Guid? Id { get; set; }

        public string PartParentProductGroupCode { get; set; }

        public string Code { get; set; }

        public decimal? Price { get; set; }

        public string Code1 { get; set; }

        public string Code2 { get; set; }

        public string Code3 { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public string Model { get; set; }

        public bool? CanBuy { get; set; }

        public bool? CanSell { get; set; }

        public bool IsDefaultBuy { get; set; }

        public bool IsDefaultSell { get; set; }

        public bool? IsPackage { get; set; }

        public string Barcode { get; set; }

        public long? BrandId { get; set; }

        public string BrandName { get; set; }

        public string UnitCode { get; set; }

        public Guid? PartId { get; set; }

        public string PartCode { get; set; }

        public string PartName { get; set; }

        public string PartUnitName { get; set; }

        public string PartUnitCode { get; set; }

        /// <summary>
        /// Both accessors go through PartTrackingByValue, so the two properties never disagree.
        /// Null maps to null in either direction. A byte that matches no declared member is still
        /// cast without any check.
        /// </summary>
        public Nullable<PartTrackingByType> PartTrackingByType
        {
            get => (Nullable<PartTrackingByType>) this.PartTrackingByValue;
            set => this.PartTrackingByValue = (byte?) value;
        }
        
        /// <summary>
        /// This backing byte, not the enum view, is the field the conversion method copies.
        /// </summary>
        public byte? PartTrackingByValue { get; set; }

        public decimal Quantity { get; set; }

        public bool? DisplayPhoto { get; set; }

        public string Remark { get; set; }

        public bool? IsActive { get; set; }

        public string UnitName { get; set; }
        
        public long subProductQuantity { get; set; }

        public string ProductGroupName { get; set; }

        public string ProductGroupCode { get; set; }

        public string ParentProductGroupName { get; set; }

        public string ParentProductGroupCode { get; set; }

        /// <summary>
        /// For example, Code "A1" with Name "Bolt" gives "A1 : Bolt". A null or empty Name drops
        /// the separator and gives just "A1".
        /// </summary>
        public string Display => this.Code + (string.IsNullOrEmpty(this.Name) ? string.Empty : " : " + this.Name);

        /// <summary>
        /// This reverses the order of Display, for example "Bolt (A1)". A null or empty Code gives
        /// just the Name.
        /// </summary>
        public string DisplayForJCC =>
            this.Name + (string.IsNullOrEmpty(this.Code) ? string.Empty : " (" + this.Code + ")");

        public int Ordinary { get; set; }

        public bool IsUsePictureFromPart { get; set; }

        /// <summary>
        /// The brackets always appear, so an empty or null Code yields "[] Bolt".
        /// </summary>
        public string AutoCompleteDisplay => $"[{this.Code}] {this.Name}";

        public decimal Balance { get; set; }

        public decimal Forecast { get; set; }

        public Guid TaxSetId { get; set; }

        /// <summary>
        /// Each call returns a new ProductData01 filled field by field from this object. Code1,
        /// Code2, Code3, DisplayPhoto, Remark, subProductQuantity, Ordinary, IsUsePictureFromPart,
        /// Balance and Forecast are not carried over. The tracking type reaches the target only
        /// through PartTrackingByValue.
        /// </summary>
        public ProductData01 ProductStockDataToProductData01()
        {
            return new ProductData01
            {
                Id = Id,
                PartParentProductGroupCode = PartParentProductGroupCode,
                Code = Code,
                Price = Price,
                Name = Name,
                Description = Description,
                Model = Model,
                CanBuy = CanBuy,
                CanSell = CanSell,
                IsDefaultBuy = IsDefaultBuy,
                IsDefaultSell = IsDefaultSell,
                IsPackage = IsPackage,
                Barcode = Barcode,
                BrandId = BrandId,
                BrandName = BrandName,
                UnitCode = UnitCode,
                PartId = PartId,
                PartCode = PartCode,
                PartName = PartName,
                PartUnitName = PartUnitName,
                PartUnitCode = PartUnitCode,
                PartTrackingByValue = PartTrackingByValue,
                Quantity = Quantity,
                IsActive = IsActive,
                UnitName = UnitName,
                ProductGroupName = ProductGroupName,
                ProductGroupCode = ProductGroupCode,
                ParentProductGroupCode = ParentProductGroupCode,
                ParentProductGroupName = ParentProductGroupName,
                TaxSetId = this.TaxSetId
            };
        }
    }
}
