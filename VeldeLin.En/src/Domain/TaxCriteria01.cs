/*
 * Holds tax search values: a non-nullable id, a name and a description.
 */
using VeldeLin.En;
using System;

namespace VeldeLin.En.Domain
{
    public class TaxCriteria01
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        
    }
}
