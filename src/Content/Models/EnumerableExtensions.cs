/*
 * Extension helpers for sequences and collections. The SlicePage overloads cut one page out of a
 * sequence and wrap it with its paging details; the others copy items into a collection or give
 * read-only list and set views. Every SlicePage overload ends in the one that takes an item count,
 * which applies Skip and Take and hands the result to PagedEnumerable.Create.
 */
using System.Collections;

namespace Dalnonix.Cms.Forms.Core.Content.Models;

internal static class EnumerableExtensions
{
    /// <summary>
    /// Produce a page by skipping search results based on a page index.
    /// </summary>
    /// <typeparam name="T">The domain model of the results.</typeparam>
    /// <param name="completeCollection">The collection of results.</param>
    /// <param name="options">The options to search on.</param>
    /// <returns>An enumerable with detailed search information.</returns>
    public static IPagedEnumerable<T> SlicePage<T>(this IEnumerable<T> completeCollection, ListOptions options)
    {
        // The page size and index come from the options; the next overload works out the count.
        return SlicePage(completeCollection, options.PageSize, options.PageIndex);
    }

    /// <summary>
    /// Produce a page by skipping search results based on a page offset and page size.
    /// </summary>
    /// <typeparam name="T">The domain model of the results.</typeparam>
    /// <param name="completeCollection">The collection of results.</param>
    /// <param name="pageSize">The size of a page to return.</param>
    /// <param name="pageIndex">Returns the page at this (zero-based) index.</param>
    /// <returns>An enumerable with detailed search information.</returns>
    public static IPagedEnumerable<T> SlicePage<T>(this IEnumerable<T> completeCollection, int pageSize, int pageIndex)
    {
        // The total is known only when the sequence can report it without being enumerated, as a
        // list or array can. Otherwise -1 is passed, the value PagedEnumerable treats as an
        // unknown total.
        int numItems = completeCollection.TryGetNonEnumeratedCount(out int count) ? count : PagedEnumerable.UnknownTotalItemCount;
        return SlicePage(completeCollection, pageSize, pageIndex, numItems);
    }

    /// <summary>
    /// Produce a page by skipping search results based on a page offset and page size.
    /// </summary>
    /// <typeparam name="T">The domain model of the results.</typeparam>
    /// <param name="completeCollection">The collection of results.</param>
    /// <param name="pageSize">The size of a page to return.</param>
    /// <param name="pageIndex">Returns the page at this (zero-based) index.</param>
    /// <param name="itemCount">The total number of items in the collection.</param>
    /// <returns>An enumerable with detailed search information.</returns>
    public static IPagedEnumerable<T> SlicePage<T>(this IEnumerable<T> completeCollection, int pageSize, int pageIndex, int itemCount)
    {
        // in case the requested page index exceeds the bounds, we have an empty page without any additional logic
        // will naturally apply:
        // 1. Skip more items than are available, leaving an empty set
        // 2. Take any number of items, still yielding an empty set
        if (pageIndex > 0)
        {
            // Example: with 25 items, page size 10 and page index 2, this skips 20 items, and the
            // Take below leaves the last 5. A zero or negative index skips nothing and so returns
            // the first page.
            completeCollection = completeCollection.Skip(pageIndex * pageSize);
        }

        // Skip and Take are deferred, so the source is read each time the page is enumerated, not
        // here. A page size of zero or less gives an empty page.
        completeCollection = completeCollection.Take(pageSize);
        return PagedEnumerable.Create(completeCollection, pageIndex, pageSize, itemCount);
    }

    public static void AddRange<T>(this ICollection<T> collection, IEnumerable<T> items)
    {
        foreach (T item in items)
        {
            // Each item goes through the collection's own Add, so a set skips duplicates while a
            // list keeps them.
            collection.Add(item);
        }
    }

    public static IReadOnlyList<T> ToReadOnlyList<T>(this ICollection<T> collection)
    {
        // The items are copied into a new list first, so later changes to the collection do not
        // show in the view.
        return collection.ToList().AsReadOnly();
    }

    public static IReadOnlySet<T> ToReadOnlySet<T>(this ICollection<T> collection, IEqualityComparer<T>? comparer = null)
    {
        // A new HashSet is built with the given comparer, or the default one when null, so items
        // equal under that comparer collapse into one entry.
        return new ReadOnlyHashSet<T>(collection.ToHashSet(comparer));
    }

    private class ReadOnlyHashSet<T> : IReadOnlySet<T>
    {
        private readonly HashSet<T> _set;

        public ReadOnlyHashSet(HashSet<T> set)
        {
            _set = set;
        }

        public int Count => _set.Count;

        public bool Contains(T item)
        {
            return _set.Contains(item);
        }

        public IEnumerator<T> GetEnumerator()
        {
            return _set.GetEnumerator();
        }

        public bool IsProperSubsetOf(IEnumerable<T> other)
        {
            return _set.IsProperSubsetOf(other);
        }

        public bool IsProperSupersetOf(IEnumerable<T> other)
        {
            return _set.IsProperSupersetOf(other);
        }

        public bool IsSubsetOf(IEnumerable<T> other)
        {
            return _set.IsSubsetOf(other);
        }

        public bool IsSupersetOf(IEnumerable<T> other)
        {
            return _set.IsSupersetOf(other);
        }

        public bool Overlaps(IEnumerable<T> other)
        {
            return _set.Overlaps(other);
        }

        public bool SetEquals(IEnumerable<T> other)
        {
            return _set.SetEquals(other);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
