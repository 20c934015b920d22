/*
 * Bundles paging and sorting options for a search. The generic subclass adds a typed Criteria
 * value next to them.
 */
using Alrato.Core.Data;

namespace Alrato.Core
{
    public class SearchParameters<T> : SearchParameters
    {
        public T Criteria { get; set; }
    }

    public class SearchParameters
    {
        public PagingCriteria PagingCriteria { get; set; }
        public SortingCriteria SortingCriteria { get; set; }
    }
}
