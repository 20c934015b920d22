/*
 * Plain criteria holder: product name, nullable PriceForm and PriceTo, and parent group code.
 */
namespace VeldeLin.Sc
{
	public class ShoppingCartViewCriteria
	{
		public string ProductName{get;set;}		
		public decimal? PriceForm{get;set;}		
		public decimal? PriceTo{get;set;}		
		public string ParentProductGroupCode{get;set;}		
	
	}

}
