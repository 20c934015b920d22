/*
 * Models one quotation or sale order: header, customer, pricing, discount, payment and item lists.
 * It is generic over the item type T, which must be SaleOrderItemData or a subclass. The
 * constructor fills SaleOrderItems, Coupons and SoTotalAppliedTaxItemData with empty lists and
 * sets CalculateMode to Normal, so callers can add to them at once. PaymentDatas,
 * SelectedPriceList, SelectedBE and SelectedBEContact start null. PriceListId and PriceListName
 * share the display key PRICE_LIST.
 */
using Alrato.Core.Attribute;
using VeldeLin.En;
using VeldeLin.Fi;
using System;
using System.Collections.Generic;

namespace VeldeLin.So
{
    /// <summary>
    /// The constraint means every element of SaleOrderItems exposes the SaleOrderItemData members,
    /// whatever subclass T is.
    /// </summary>
    public class SO006Data<T> where T: SaleOrderItemData
    {
        [LanguageDisplayAttribute(Key = "LBL_ID", Header = "LBL_ID")]
        public Guid Id { get; set; }
        public Guid OUId { get; set; }
        [LanguageDisplayAttribute(Key = "QUOTATION_NO", Header = "QUOTATION_NO")]
        public String QuotationNo { get; set; }
        [LanguageDisplayAttribute(Key = "SALE_ORDER_NO", Header = "SALE_ORDER_NO")]
        public String SaleOrderNo { get; set; }

        [LanguageDisplayAttribute(Key = "QUOTATION_DATE", Header = "QUOTATION_DATE")]
        public DateTime? QuotationDate { get; set; }

        [LanguageDisplayAttribute(Key="SALE_DATE",Header="SALE_DATE")]
        public DateTime? SaleDate { get; set; }

        [LanguageDisplayAttribute(Key = "STATUS", Header = "STATUS")]
        public VeldeLin.So.SaleOrderStatus SaleOrderStatus { get; set; }

        public Guid? AppliedTaxId { get; set; }

        #region PriceList
        [LanguageDisplayAttribute(Key = "PRICE_LIST", Header = "PRICE_LIST")]
        public Guid? PriceListId { get; set; }
        [LanguageDisplayAttribute(Key = "PRICE_LIST", Header = "PRICE_LIST")]
        public string PriceListName { get; set; }

        /// <summary>
        /// SelectedPriceList, SelectedBE and SelectedBEContact hold whole objects next to their Id,
        /// code and name fields. Setting one does not update the others, so callers must fill each
        /// pair themselves.
        /// </summary>
        public SO001Data SelectedPriceList { get; set; }

        #endregion PriceList

        #region BE
        [LanguageDisplayAttribute(Key = "BE_CODE", Header = "BE_CODE")]
        public String BusinessEntityCode { get; set; }
        [LanguageDisplayAttribute(Key = "BE_NAME", Header = "BE_NAME")]
        public String BusinessEntityName { get; set; }
        [LanguageDisplayAttribute(Key = "SELECTED_BE", Header = "SELECTED_BE")]
        public BusinessEntityData01 SelectedBE { get; set; }

        #endregion BE

        #region OWNER
        [LanguageDisplayAttribute(Key = "OWNER", Header = "OWNER")]
        public Guid? StaffId { get; set; }
        #endregion OWNER

        #region BE Contact
        [LanguageDisplayAttribute(Key = "CONTACT_ID", Header = "CONTACT_ID")]
        public long? BEContactId { get; set; }
        [LanguageDisplayAttribute(Key = "CONTACT_NAME", Header = "CONTACT_NAME")]
        public string BEContactName { get; set; }
        [LanguageDisplayAttribute(Key="SELECTED_CONTACT_PERSON",Header="SELECTED_CONTACT_PERSON")]
        public BusinessEntityPersonData01 SelectedBEContact { get; set; }
        #endregion BE Contact

        [LanguageDisplayAttribute(Key = "NO_OF_ITEM", Header = "NO_OF_ITEM")]
        public int TotalSaleOrderItem { get; set; }
        [LanguageDisplayAttribute(Key = "LBL_TOTAL_PRICE", Header = "LBL_TOTAL_PRICE")]
        public decimal TotalPrice { get; set; }
        [LanguageDisplayAttribute(Key="LBL_TOTAL_EXCLUDE_TAX",Header= "LBL_TOTAL_EXCLUDE_TAX")]
        public decimal TotalExcludeTax { get; set; }

        [LanguageDisplayAttribute(Key = "LBL_OWNER", Header = "LBL_OWNER")]
        public String OwnerUserCode { get; set; }

        [LanguageDisplayAttribute(Key = "LBL_OWNER_NAME", Header = "LBL_OWNER_NAME")]
        public string OwnerUserName { get; set; }

        private List<T> saleOrderItems;
        /// <summary>
        /// The setter stores any value without checks, so assigning null replaces the empty list
        /// the constructor created.
        /// </summary>
        public List<T> SaleOrderItems {
            get {
                return saleOrderItems;
            }
            set {
                saleOrderItems = value;
            }
        }
        
        public bool IsGeneratePOSNo { get; set; }
        public bool IsGenerateSaleOrderNo { get; set; }

        public List<SoCouponData> Coupons { get; set; }

        /// <summary>
        /// DownPaymentPercent and DownPaymentAmount are separate nullable values. Nothing here
        /// derives one from the other.
        /// </summary>
        public decimal? DownPaymentPercent { get; set; }

        public decimal? DownPaymentAmount { get; set; }

        #region Banking
        public string BankCode { get; set; }

        public string BankName { get; set; }

        public string BankBranchCode { get; set; }

        public string BankBranchName { get; set; }
        #endregion

        public PaymentType? PaymentType { get; set; }

        /// <summary>
        /// The constructor does not set this, so it stays null until assigned. Each POSPaymentData
        /// entry carries its own method and amount.
        /// </summary>
        public IList<POSPaymentData> PaymentDatas { get; set; }

        public bool IsQuotation { get; set; }

        public string PONo { get; set; }
        public string MachineCode { get; set; }
        public string Remark { get; set; }
        public decimal? LastestPrice { get; set; }
        public string WorkflowStatus { get; set; }
        public int PriceValidityPeriod { get; set; }

        #region Billing Address
        public long? BEBillingAddressId { get; set; }
        public string BEBillingAddressDisplay { get; set; }
        #endregion

        /// <summary>
        /// Discount, DiscountAmount, DiscountType and DiscountTax are stored as given. None is
        /// computed from the others.
        /// </summary>
        public decimal Discount { get; set; }
        public decimal DiscountAmount { get; set; }
        public DiscountType? DiscountType { get; set; }
        public decimal DiscountTax { get; set; }

        public decimal SoTotalPrice { get; set; }

        public List<AppliedTaxItemData> SoTotalAppliedTaxItemData { get; set; }

        public SO006Data()
        {
            CalculateMode = Fi.CalculateMode.Normal;
            SaleOrderItems = new List<T>();
            Coupons = new List<SoCouponData>();
            // Uses the same VeldeLin.En AppliedTaxItemData type that SaleOrderItemData uses for
            // SO006_3DataList.
            SoTotalAppliedTaxItemData = new List<VeldeLin.En.AppliedTaxItemData>();
        }

        /// <summary>
        /// Although declared after the constructor, this is set there to Normal. Without that it
        /// would hold whichever member has value 0.
        /// </summary>
        public CalculateMode CalculateMode { get; set; }

        /// <summary>
        /// Left at its zero value, Cash, unless set.
        /// </summary>
        public SaleType SaleType { get; set; }
    }
}
