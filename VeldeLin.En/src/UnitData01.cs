using System;

namespace VeldeLin.En
{
    /// <summary>
    /// Unit record. Equality and hashing go by Code alone.
    /// </summary>
    public class UnitData01
    {
        public string Code { get; set; }
        public long? UnitGroupId { get; set; }
        public string Name { get; set; }
        public Int16? UnitType { get; set; }
        public decimal Ratio { get; set; }
        public decimal Accuracy { get; set; }
        public bool IsActive { get; set; }

        /// <summary>
        /// Same runtime type and same Code means equal. Two units whose Code is null are equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null || !GetType().Equals(obj.GetType()))
            {
                return false;
            }
            else
            {
                UnitData01 other = obj as UnitData01;
                return this.Code == other.Code;
            }
        }
        /// <summary>
        /// Hashes by Code, returning zero when Code is null or empty. Changing
        /// Code while the unit is in a hash set moves its bucket.
        /// </summary>
        public override int GetHashCode()
        {
            if (string.IsNullOrEmpty(this.Code))
                return 0;
            else
                return this.Code.GetHashCode();
        }
    }
}
