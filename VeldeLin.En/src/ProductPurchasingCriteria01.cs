/*
 * Holds purchasing search values for a SKU code: a plain Int64 id, a nullable double minimum
 * quantity and purchasing value, and a nullable bool purchasing type.
 */
using System;
using VeldeLin.En;

namespace VeldeLin.En
{
	public class ProductPurchasingCriteria01
	{
        public Int64 Id
        {
            get;
            set;
        }
		public string SKUCode { get; set; }
		public double? MinimumQuantity { get; set; }
		public double? PurchasingValue { get; set; }
		public bool? PurchasingType { get; set; }
	}
}
