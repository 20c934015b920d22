/*
 * Links a sale order item to one product parameter by their Ids. It holds an optional numeric
 * value with its unit and the parameter's name.
 */
using Alrato.Core.Attribute;
using System;

namespace VeldeLin.So
{
    public class SaleOrderItemProductParameterValueData
    {
        public Guid Id { get; set; }
        public Guid SaleOrderItemId { get; set; }
        public Guid ProductParameterId { get; set; }
        public decimal? ParameterValue { get; set; }
        public string UnitCode { get; set; }
        public string UnitName { get; set; }
        public string ProductParameterName { get; set; }
    }
}
