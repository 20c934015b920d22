/*
 * Holds a product record with stock, price, part and product group details, plus several computed
 * display strings. ProductData01ToProductSearchOnlyData copies ten of its fields into a new,
 * smaller ProductSearchOnlyData. PartTrackingByType is a nullable enum view over the stored byte
 * in PartTrackingByValue, so the two always reflect one value. Equality and hashing use only the
 * nullable Id.
 */
using System;
using VeldeLin.En;

namespace VeldeLin.En
{
    public class ProductData01
    {
        /// <summary>
        /// Builds a new object on each call. Every copied field is a value type or a string, so
        /// later changes to this product do not reach the copy. Fields such as Price, Balance and
        /// Barcode are not carried over.
        /// </summary>
        public ProductSearchOnlyData ProductData01ToProductSearchOnlyData()
        {
            return new ProductSearchOnlyData
            {
                Id = Id,
                Code = Code,
                Name = Name,
                Description = Description,
                RichTextDescription = RichTextDescription,
                UnitCode = UnitCode,
                UnitName = UnitName,
                IsPackage = IsPackage,
                IsActive = IsActive,
                TaxSetId = TaxSetId
            };
        }

        public Guid? Id { get; set; }
        public string PartParentProductGroupCode { get; set; }
        public string Code { get; set; }
        public decimal Balance { get; set; }
        public decimal? Price { get; set; }
        public string Code1 { get; set; }
        public string Code2 { get; set; }
        public string Code3 { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string RichTextDescription { get; set; }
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
        public decimal Quantity { get; set; }
        public bool? DisplayPhoto { get; set; }
        public string Remark { get; set; }
        public bool? IsActive { get; set; }
        public string UnitName { get; set; }
        public Guid? ProductParameterProfileId { get; set; }
        public string ProductParameterProfileName { get; set; }
        public long subProductQuantity { get; set; }
        public string ProductGroupName { get; set; }
        public string ProductGroupCode { get; set; }
        public string ParentProductGroupName { get; set; }
        public string ParentProductGroupCode { get; set; }
        public decimal Amount { get; set; }
        public Guid TaxSetId { get; set; }

        /// <summary>
        /// Reads and writes go through PartTrackingByValue; this property holds no state of its
        /// own.
        /// </summary>
        public PartTrackingByType? PartTrackingByType
        {
            get
            {
                if (!PartTrackingByValue.HasValue)
                {
                    return null;
                }
                // Casts the stored byte back to the enum. A byte with no named member still casts
                // and comes back as a bare number.
                return (PartTrackingByType)PartTrackingByValue.Value;
            }
            set
            {
                if (!value.HasValue)
                {
                    PartTrackingByValue = null;
                }
                else
                {
                    // Stores the enum as its byte value, the form that PartTrackingByValue holds.
                    PartTrackingByValue = (byte)value.Value;
                }
            }
        }

        public byte? PartTrackingByValue { get; set; }

        public string Display
        {
            // Gives Code, then " : " and Name only when Name is non-empty. Code "A1" with Name
            // "Cup" gives "A1 : Cup"; with no Name it gives "A1".
            get { return Code + (string.IsNullOrEmpty(Name) ? string.Empty : " : " + Name); }
        }

        public string DisplayForJCC
        {
            // Gives Name first, then Code in parentheses when Code is non-empty: "Cup (A1)", or
            // just "Cup".
            get { return Name + (string.IsNullOrEmpty(Code) ? string.Empty : " (" + Code + ")"); }
        }

        public int Ordinary { get; set; }
        public bool IsUsePictureFromPart { get; set; }
        public bool HasNoPrice { get; set; }
        public decimal? PriceExcludeTax { get; set; }

        public string AutoCompleteDisplay
        {
            // Brackets Code before Name with no empty check, so a null Name gives "[A1] ".
            get { return String.Format("[{0}] {1}", Code, Name); }
        }

        public decimal QtyBalance { get; set; }

        public override bool Equals(object obj)
        {
            // The runtime types must match exactly.
            if (obj == null || !GetType().Equals(obj.GetType()))
            {
                return false;
            }
            else
            {
                var other = obj as ProductData01;
                // Compares nullable Guids, so two products whose Ids are both null count as equal.
                return Id == other.Id;
            }
        }
        /// <summary>
        /// Hashes by Id, or zero when Id is null. Assigning Id after the product has been
        /// added to a hash set changes its hash.
        /// </summary>
        public override int GetHashCode()
        {
            if (!Id.HasValue)
                return 0;
            else
                return Id.GetHashCode();
        }
    }
}
