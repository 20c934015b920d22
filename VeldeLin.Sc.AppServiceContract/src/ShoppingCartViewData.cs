/*
 * Carries one product row for a cart view, with price, quantity, unit, group codes and picture
 * data.
 */
namespace VeldeLin.Sc.AppServiceContract
{
	public class ShoppingCartViewData
	{
		public System.Guid ProductId { get; set; }
		public string ProductName { get; set; }
		/// <summary>
		/// Price, Quantity and IsDisplay are nullable, so a client must handle rows where they
		/// carry no value.
		/// </summary>
		public System.Nullable<decimal> Price { get; set; }
		public System.Nullable<decimal> Quantity { get; set; }
		public string ProductGroupName { get; set; }
		public string ProductGroupCode { get; set; }
		public string ParentProductGroupCode { get; set; }
		public string ProductPicPath { get; set; }
		public System.Nullable<bool> IsDisplay { get; set; }
		public string ProductDescription { get; set; }
		public System.Collections.Generic.List<string> ProductPicList { get; set; }
		public string UnitName { get; set; }
	}
}
