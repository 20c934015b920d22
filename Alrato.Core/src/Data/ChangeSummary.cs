/*
 * Collects pending changes as three lists: items to add, items to update, and keys of items to
 * remove. Each list starts empty, so callers can append to it at once.
 */
using System.Collections.Generic;
using System.Linq.Expressions;

namespace Alrato.Core.Data
{
    public class ChangeSummary<TData, TKey>
    {
        public IList<TData> AddingItems;
        public IList<TData> UpdatingItems;
        /// <summary>
        /// Removals hold only keys, not whole items.
        /// </summary>
        public IList<TKey> RemovingItems;

        public ChangeSummary()
        {
            AddingItems = new List<TData>();
            UpdatingItems = new List<TData>();
            RemovingItems = new List<TKey>();
        }

    }
}
