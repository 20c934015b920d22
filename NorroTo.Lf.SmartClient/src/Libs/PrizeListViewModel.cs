/*
 * One prize row in a campaign's prize list, either an amount or a product, with its rank ordinal
 * and whether it is the last row. The IsProduct and IsLast setters also raise their negated
 * counterparts. PrizeDetailCommand is created in the constructor and runs PrizeDetail, which opens
 * the product detail page only for product prizes with a real product id.
 */
using System;
using System.Reflection;
using NorroTo.Lf.SmartClient.Resx;
using NorroTo.Core.SmartClient.ViewModels;
using Unity;
using Acr.UserDialogs;
using Prism.Commands;
using Prism.Navigation;
using VeldeLin.In;

namespace NorroTo.Lf.SmartClient.Libs
{
	public class PrizeListViewModel : ViewModelBase
	{
		Guid prizeId;
		public Guid PrizeId
		{
			get { return prizeId; }
			set { prizeId = value; RaisePropertyChanged("PrizeId"); }
		}

		public DelegateCommand PrizeDetailCommand { get; set; }

		decimal? amount;
		public decimal? Amount
		{
			get { return amount; }
			set { amount = value; RaisePropertyChanged("Amount"); }
		}

		bool isProduct;
		public bool IsProduct
		{
			get { return isProduct; }
			set { isProduct = value; RaisePropertyChanged("IsProduct"); RaisePropertyChanged("IsNotProduct"); }
		}

		int ordinal;
		public int Ordinal
		{
			get { return ordinal; }
			set { ordinal = value; RaisePropertyChanged("Ordinal"); }
		}

		/// <summary>
		/// Ordinal 2 gives the translated rank label, a space, then "2".
		/// </summary>
		public string CampaignPageCampaignPriceRankLabel
		{
			get { return $"{Translate("CampaignPage_Label_CampaignPriceRank")} {Ordinal}"; }
		}

		Guid? productId;
		public Guid? ProductId
		{
			get { return productId; }
			set { productId = value; RaisePropertyChanged("ProductId"); }
		}

		string productName;
		public string ProductName
		{
			get { return productName; }
			set { productName = value; RaisePropertyChanged("ProductName"); }
		}

		ProductStockData productData;
		public ProductStockData ProductData
		{
			get { return productData; }
			set { productData = value; RaisePropertyChanged("ProductData"); }
		}

		bool isLast;
		public bool IsLast
		{
			get { return isLast; }
			set { isLast = value; RaisePropertyChanged("IsLast"); RaisePropertyChanged("IsNotLast"); }
		}

		public bool IsNotLast
		{
			get { return !IsLast; }
		}

		public bool IsNotProduct
		{
			get { return !IsProduct; }
		}

		public PrizeListViewModel(INavigationService navigationService, IUnityContainer container)
			: base(navigationService, container, "NorroTo.Lf.SmartClient.Resx.AppResources", typeof(PrizeListViewModel).GetTypeInfo().Assembly, false)
		{
			PrizeDetailCommand = new DelegateCommand(PrizeDetail);
		}

		protected override void SetLocalLanguage()
		{
		}

		public override void UpdateMenu()
		{
		}

		/// <summary>
		/// Does nothing unless IsProduct is true and ProductId is neither null nor Guid.Empty, so
		/// running the command on amount prizes or products without an id has no effect.
		/// </summary>
		private void PrizeDetail()
		{
			if(IsProduct)
			{
				if (ProductId != null && ProductId != Guid.Empty)
				{
					// Passes the product id and a fixed BuyAmount of 1 to the "ProductDetail"
					// navigation through the base class's NavigateWithParams.
					NavigationParameters navigationParameters = new NavigationParameters();
					navigationParameters.Add("ProductId", ProductId);
					navigationParameters.Add("BuyAmount", 1);
					NavigateWithParams("ProductDetail", navigationParameters);

				}
			}
		}
	}
}
