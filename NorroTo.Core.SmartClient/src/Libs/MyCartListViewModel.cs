/*
 * Bindable cart line holding the product picture, name and unit, quantity, stock, price before
 * tax, discount and delivery price. The Qty and StockQty setters re-raise all four quantity-button
 * flags, and the price setters re-raise TotalPrice. As a result the bound increase and decrease
 * buttons and the total refresh from a single assignment.
 */
using Prism.Mvvm;
using System;

namespace NorroTo.Core.SmartClient.Libs
{
    public class MyCartListViewModel : BindableBase
    {

        private string pictureUrl;

        public string PictureUrl
        {
            get { return pictureUrl; }
            set { pictureUrl = value; RaisePropertyChanged(nameof(PictureUrl)); }
        }
        private string unitName;

        public string UnitName
        {
            get { return unitName; }
            set { unitName = value; RaisePropertyChanged(nameof(UnitName)); }
        }
        private string productName;

        public string ProductName
        {
            get { return productName; }
            set { productName = value; RaisePropertyChanged(nameof(ProductName)); }
        }

        private bool isNotLast;

        public bool IsNotLast
        {
            get { return isNotLast; }
            set { isNotLast = value; RaisePropertyChanged(nameof(IsNotLast)); }
        }

        private Guid id;

        public Guid Id
        {
            get { return id; }
            set { id = value; RaisePropertyChanged(nameof(Id)); }
        }

        private decimal totalPriceExcTax;
        private decimal discount;

        public decimal TotalPriceExcTax
        {
            get { return totalPriceExcTax; }
            set { totalPriceExcTax = value; RaisePropertyChanged(nameof(TotalPriceExcTax)); RaisePropertyChanged(nameof(TotalPrice)); }
        }

        public decimal Discount
        {
            get { return discount; }
            // Discount raises no change event, so a bound TotalPrice shows a new discount only
            // after another setter raises TotalPrice.
            set { discount = value; }
        }
        private decimal? qty;

        public decimal? Qty
        {
            get { return qty; }
            set { qty = value; RaisePropertyChanged(nameof(Qty)); RaisePropertyChanged(nameof(CanUpBuyAmount)); RaisePropertyChanged(nameof(CanDownBuyAmount)); RaisePropertyChanged(nameof(CannotUpBuyAmount)); RaisePropertyChanged(nameof(CannotDownBuyAmount)); }
        }
        private decimal stockQty;

        public decimal StockQty
        {
            get { return stockQty; }
            set { stockQty = value; RaisePropertyChanged(nameof(StockQty)); RaisePropertyChanged(nameof(CanUpBuyAmount)); RaisePropertyChanged(nameof(CanDownBuyAmount)); RaisePropertyChanged(nameof(CannotUpBuyAmount)); RaisePropertyChanged(nameof(CannotDownBuyAmount)); }
        }

        private decimal deliveryPrice;

        public decimal DeliveryPrice
        {
            get { return deliveryPrice; }
            set { deliveryPrice = value; RaisePropertyChanged(nameof(DeliveryPrice)); RaisePropertyChanged(nameof(TotalPrice)); }
        }

        public decimal TotalPrice
        {
            get
            {
                // Example: 120.456 excluding tax less a discount of 10 rounds to 110.46, and
                // DeliveryPrice is not part of the sum. Math.Round with no mode rounds halves to
                // even, so 0.125 becomes 0.12.
                return Math.Round((TotalPriceExcTax - this.Discount),2);
            }
        }
        public bool CanUpBuyAmount
        {
            get
            {
                // With a stock of 5, a Qty of 3 allows increasing and a Qty of 5 does not; a null
                // Qty compares false, and zero stock blocks increasing whatever Qty is.
                if (StockQty > 0)
                {
                    return Qty < StockQty;
                }
                return false;
            }
        }
        public bool CannotUpBuyAmount
        {
            get { return !this.CanUpBuyAmount; }
        }
        public bool CanDownBuyAmount
        {
            get
            {
                // Decreasing needs a quantity above 1, so this flag never lets a line go below
                // one. With no stock both flags are false and both Cannot flags are true.
                if (StockQty > 0)
                {
                    return Qty > 1;
                }
                return false;
            }
        }
        public bool CannotDownBuyAmount
        {
            get { return !this.CanDownBuyAmount; }
        }
    }
}
