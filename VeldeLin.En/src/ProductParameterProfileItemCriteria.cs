/*
 * Holds two optional ids, one for a profile and one for a parameter, for searching profile items.
 */
using System;
using VeldeLin.En;

namespace VeldeLin.En
{
    public class ProductParameterProfileItemCriteria
    {
        public Guid? ProductParameterProfileId { get; set; }
        public Guid? ProductParameterId { get; set; }
    }
}
