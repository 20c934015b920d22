/*
 * Holds optional filter values for a part search as plain settable properties with no logic of
 * their own. The nullable Guid, long and bool properties can stay null to mean unset, while
 * IsAdvanceSearch is a plain bool that is false unless a caller sets it.
 */
namespace VeldeLin.En.AppServiceContract
{
    public class PartCriteria01
    {
        public System.Nullable<System.Guid> Id { get; set; }
        public string Code { get; set; }
        public string Code2 { get; set; }
        public string UnitCode { get; set; }
        public string Name { get; set; }
        public string DefaultParentProductGroupCode { get; set; }
        public string DefaultProductGroupCode { get; set; }
        public string BrandName { get; set; }
        public System.Nullable<long> BrandId { get; set; }
        public string Model { get; set; }
        public string Barcode { get; set; }
        public System.Nullable<bool> CanBuy { get; set; }
        public System.Nullable<bool> CanSell { get; set; }
        public System.Nullable<bool> IsActive { get; set; }
        public System.Nullable<bool> HasStock { get; set; }
        public bool IsAdvanceSearch { get; set; }
        public string AutoCompleteText { get; set; }
        public System.Collections.Generic.IList<System.Nullable<System.Guid>> PartIdRepeat { get; set; }
        public System.Collections.Generic.IList<System.Nullable<System.Guid>> PartListID { get; set; }
        public string LocationId { get; set; }
        public string SelectedLocation { get; set; }

        /// <summary>
        /// Only PartIdRepeat starts as an empty list; PartListID and all strings stay null until a
        /// caller assigns them.
        /// </summary>
        public PartCriteria01()
        {
            PartIdRepeat = new System.Collections.Generic.List<System.Nullable<System.Guid>>();
        }
    }
}
