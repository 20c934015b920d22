/*
 * Holds one product parameter value: its id, a RefId, the parameter id, name and type, the value
 * as a string with its unit code and name, and plain required and calculation flags.
 */
using System;
using VeldeLin.En;

namespace VeldeLin.En
{
    public class ProductParameterValueData
    {
        public Guid Id { get; set; }
        public Guid RefId { get; set; }
        public Guid ProductParameterId { get; set; }
        public string ParameterValue { get; set; }
        public string UnitCode { get; set; }
        public string UnitName { get; set; }
        public string ProductParameterName { get; set; }
        public ProductParameterType ParameterType { get; set; }
        public bool IsCalculateUsing { get; set; }
        public bool IsRequired { get; set; }
    }
}
