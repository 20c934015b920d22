/*
 * Holds product parameter search values: code, name, a type string and a nullable IsCalculateUsing
 * flag.
 */
using System;
using VeldeLin.En;

namespace VeldeLin.En
{
    public class ProductParameterCriteria
    {
        public string Code { get; set; }
        public string Name { get; set; }
        public string Type { get; set; }
        public bool? IsCalculateUsing { get; set; }
    }
}
