/*
 * Carries a part Id and quantity for a sale order, given by SoNo and OuId, along with product and
 * part names.
 */
using Alrato.Core.Attribute;
using System;

namespace VeldeLin.So
{
    public class WorkFlowSaleOrderData
    {

        public Guid PartId { get; set; }
        public decimal Qty { get; set; }
        public string SoNo { get; set; }
        public Guid OuId { get; set; }

        public string ProductName { get; set; }
        public string PartName { get; set; }
    }
}
