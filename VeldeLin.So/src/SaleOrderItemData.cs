/*
 * Describes one sale order line, which SaleOrderItemType marks as a product, kit, kit item or
 * discount. It carries quantity in the chosen unit and in a base unit, along with pricing, tax and
 * discount data. TotalPriceExcTax is the only derived value; everything else is stored as set. The
 * constructor starts SO006_3DataList and ProductParameterValues as empty lists, while
 * SelectedProduct and SelectedUnit stay null.
 */
using Alrato.Core.Attribute;
using VeldeLin.En;
using VeldeLin.Fi;
using System;
using System.Collections.Generic;

namespace VeldeLin.So
{
    public class SaleOrderItemData
    {
        public Guid Id { get; set; }
        public Guid SaleOrderId { get; set; }
        public int SequenceNo { get; set; }
        public int SubSequenceNo { get; set; }
        public SaleOrderItemType Type { get; set; }

        public Guid? ProductId { get; set; }
        public String ProductCode { get; set; }
        public String ProductName { get; set; }
        public String ProductGroupCode { get; set; }

        public decimal? Qty { get; set; }
        public string UnitCode { get; set; }
        public string UnitName { get; set; }

        /// <summary>
        /// BaseQty, BaseRatio and Qty are independent settable values. BaseQty is not computed from
        /// Qty and BaseRatio.
        /// </summary>
        public decimal? BaseQty { get; set; }
        public string BaseUnitCode { get; set; }
        public string BaseUnitName { get; set; }
        public decimal? BaseRatio { get; set; }

        public decimal? UnitPrice { get; set; }
        /// <summary>
        /// Recomputed on every read as TotalPrice minus TotalTax; for example, 107 and 7 give 100.
        /// It has no setter, so change those two fields instead.
        /// </summary>
        public decimal TotalPriceExcTax { get { return TotalPrice - TotalTax; } }
        public decimal TotalPrice { get; set; }

        public decimal? ParentBaseQtyRatio { get; set; }
        public Guid? AppliedTaxId { get; set; }
        public decimal AppliedTaxAmount { get; set; }

        public string Remarks { get; set; }
        public string ProductDetail { get; set; }

        public Guid? RefSaleOrderItemId { get; set; }
        public DiscountType? DiscountType { get; set; }
        public string DiscountRemark { get; set; }
        public decimal? SumDiscountItem { get; set; }
        public decimal? SumDiscountItemExTax { get; set; }

        public decimal? TotalBackLogs { get; set; }

        public List<VeldeLin.En.AppliedTaxItemData> SO006_3DataList { get; set; }

        public VeldeLin.En.ProductData01 SelectedProduct { get; set; }
        public VeldeLin.En.UnitData01 SelectedUnit {get;set;} 
        public decimal TotalTax { get; set; }
        public long? BrandId { get; set; }
        public Guid? TaxSetId { get; set; }
        public String PictureUrl { get; set; }
        public List<VeldeLin.En.ProductParameterValueData> ProductParameterValues { get; set; }

        public SaleOrderItemData()
        {
            SO006_3DataList = new List<VeldeLin.En.AppliedTaxItemData>();
            ProductParameterValues = new List<VeldeLin.En.ProductParameterValueData>();
        }
    }
}
