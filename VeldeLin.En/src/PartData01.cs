/*
 * Holds a part record for lists and lookups, with two computed display strings and identity by Id.
 * Equals and GetHashCode both use only the Guid Id, so parts with the same Id match in sets even
 * when their other fields differ.
 */
using System;

namespace VeldeLin.En
{
    public class PartData01
    {
        public Guid Id { get; set; }
        public string Code { get; set; }
        public string UnitCode { get; set; }
        public string Name { get; set; }
        public string DefaultProductGroupCode { get; set; }
        public string BrandName { get; set; }
        public Int64? BrandId { get; set; }
        public string Model { get; set; }
        public string Barcode { get; set; }
        public bool CanBuy { get; set; }
        public bool CanSell { get; set; }
        public bool IsActive { get; set; }
        public bool HoldMovement { get; set; }
        public bool AutoLot { get; set; }
        public PartTrackingByType PartTrackingByType { get; set; }
        public string Remark { get; set; }
        public String Description { get; set; }
        public string DefaultProductGroupName { get; set; }
        public string DefaultParentProductGroupCode { get; set; }
        public string DefaultParentProductGroupName { get; set; }
        public string UnitName { get; set; }

        /// <summary>
        /// Returns one of two fixed Thai labels chosen by IsActive, so the status can be shown as
        /// text.
        /// </summary>
        public string IsActiveText
        {
            get
            {
                if (IsActive)
                {
                    return "ใช้งาน";
                }
                else
                {
                    return "ไม่ใช้งาน";
                }
            }
        }

        public string AutoCompleteDisplay
        {
            // Puts Code in brackets, then Name: Code "P01" with Name "Bolt" gives "[P01] Bolt".
            get { return String.Format("[{0}] {1}", Code, Name); }
        }

        public override bool Equals(object obj)
        {
            // Only an object of exactly this runtime type can be equal.
            if (obj == null || !GetType().Equals(obj.GetType()))
            {
                return false;
            }
            else
            {
                var other = obj as PartData01;
                return Id == other.Id;
            }
        }
        public override int GetHashCode()
        {
            // Matches Equals: all parts left at Guid.Empty are equal and share one hash.
            return Id.GetHashCode();
        }
    }
}
