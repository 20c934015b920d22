/*
 * Defines the ASC/DESC sort directions and a list type that holds SortBy entries.
 */
using System.Collections.Generic;

namespace Alrato.Core.Data
{
    public enum SortDirection
    {
        ASC,
        DESC
    }

    public class SortingCriteria : List<SortBy>
    {
    }
}
