/*
 * Describes a price list whose equality and hash code rest on Id alone, so two instances with the
 * same Id match in sets and dictionaries.
 */
using Alrato.Core.Attribute;
using System;

namespace VeldeLin.So
{
    public class SO001Data
    {
        public Guid Id { get; set; }
        public string Name { get; set; }

        public PriceListType Type { get; set; }
        public bool IsIncludeTax { get; set; }

        public override bool Equals(object obj)
        {
            // Because the exact runtime types must match, an instance of a derived type never
            // equals an SO001Data, even when the Ids are the same.
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }
            var right = obj as SO001Data;
            return this.Id == right.Id;
        }

        public override int GetHashCode()
        {
            return this.Id.GetHashCode();
        }
    }
}
