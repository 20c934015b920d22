/*
 * A bindable shopping cart line item. Each setter stores its value and raises a change
 * notification by name. The only computed members, CanBuy and CannotBuy, derive from Quantity
 * alone, so the Quantity setter is the one place that announces them. Price, IsDisplay and the
 * group codes are only stored here; nothing in this class reads them.
 */
using Prism.Mvvm;
using System;
using System.Collections.Generic;

namespace NorroTo.Core.SmartClient.Libs
{
	public class ShoppingCartProductViewModel : BindableBase
	{
		private Guid productId;
		public Guid ProductId
		{
			get
			{
				return productId;
			}
			set
			{
				productId = value;
				this.RaisePropertyChanged("ProductId");
			}
		}

		private string productName;
		public string ProductName
		{
			get
			{
				return productName;
			}
			set
			{
				productName = value;
				this.RaisePropertyChanged("ProductName");
			}
		}

		private decimal? price;
		public decimal? Price
		{
			get
			{
				return price;
			}
			set
			{
				price = value;
				this.RaisePropertyChanged("Price");
			}
		}

		private decimal? quantity;
		public decimal? Quantity
		{
			get
			{
				return quantity;
			}
			set
			{
				quantity = value;
				// CanBuy and CannotBuy read Quantity, so both are announced here; without these
				// lines a bound buy button would keep its old state.
				this.RaisePropertyChanged("Quantity");
				this.RaisePropertyChanged("CanBuy");
				this.RaisePropertyChanged("CannotBuy");
			}
		}


		private string productGroupCode;
		public string ProductGroupCode
		{
			get
			{
				return productGroupCode;
			}
			set
			{
				productGroupCode = value;
				this.RaisePropertyChanged("ProductGroupCode");
			}
		}

		private string productGroupName;
		public string ProductGroupName
		{
			get
			{
				return productGroupName;
			}
			set
			{
				productGroupName = value;
				this.RaisePropertyChanged("ProductGroupName");
			}
		}

		private string parentProductGroupCode;
		public string ParentProductGroupCode
		{
			get
			{
				return parentProductGroupCode;
			}
			set
			{
				parentProductGroupCode = value;
				this.RaisePropertyChanged("ParentProductGroupCode");
			}
		}

		private string productPicPath;
		public string ProductPicPath
		{
			get
			{
				return productPicPath;
			}
			set
			{
				productPicPath = value;
				this.RaisePropertyChanged("ProductPicPath");
			}
		}

		/// <summary>
		/// Nullable, so three states are possible: true, false and unset. Nothing in this class
		/// interprets it.
		/// </summary>
		private bool? isDisplay;
		public bool? IsDisplay
		{
			get
			{
				return isDisplay;
			}
			set
			{
				isDisplay = value;
				this.RaisePropertyChanged("IsDisplay");
			}
		}

		private string productDescription;
		public string ProductDescription
		{
			get
			{
				return productDescription;
			}
			set
			{
				productDescription = value;
				this.RaisePropertyChanged("ProductDescription");
			}
		}

		public bool CanBuy
		{
			get
			{
				// A null quantity counts as zero. For example, null, 0 and -1 give false, while
				// 0.5 gives true, because the type is decimal and any positive amount passes.
				return Quantity.GetValueOrDefault(0) > 0;
			}
		}

		public bool CannotBuy
		{
			get
			{
				// Always the exact negation of CanBuy, so a view can bind visibility to either one
				// without a converter.
				return !CanBuy;
			}
		}
	}
}
