/*
 * Wraps a sequence of items with the page index, page size and total item count it was cut with.
 * It offers factories for an empty page, a one-item page and a page of given items, plus a Select
 * that projects the items and keeps the paging details. Each of them returns the same private
 * implementation, which just enumerates the wrapped items.
 */
namespace Dalnonix.Cms.Forms.Core.Content.Models;

internal static class PagedEnumerable
{
    public const int DefaultPageSize = 100;

    /// <summary>
    /// Total item count of -1 indicates that the number of items is unknown.
    /// </summary>
    public const int UnknownTotalItemCount = -1;

    internal static readonly Type ConcreteTypeDefinition = typeof(PagedEnumerableImplementation<>);

    public static IPagedEnumerable<TElement> Empty<TElement>()
    {
        return EmptyPagedEnumerable<TElement>.Instance;
    }

    public static IPagedEnumerable<TElement> Create<TElement>(this IEnumerable<TElement> items, int pageIndex = 0, int pageSize = DefaultPageSize, int totalItemCount = UnknownTotalItemCount)
    {
        ArgumentNullException.ThrowIfNull(items);

        // The items are kept as given, not copied, so a deferred query runs again on every
        // enumeration.
        return new PagedEnumerableImplementation<TElement>(items, pageIndex, pageSize, totalItemCount);
    }

    public static IPagedEnumerable<TElement> Single<TElement>(TElement item, int pageIndex = 0, int pageSize = DefaultPageSize)
    {
        ArgumentNullException.ThrowIfNull(item);

        // The total count is fixed at 1 to match the single item.
        return new PagedEnumerableImplementation<TElement>([item], pageIndex, pageSize, 1);
    }

    public static IPagedEnumerable<TResult> Select<TSource, TResult>(this IPagedEnumerable<TSource> source, Func<TSource, TResult> selector)
    {
        ArgumentNullException.ThrowIfNull(source);
        ArgumentNullException.ThrowIfNull(selector);

        // The projection is deferred and applied on each enumeration; TotalItemCount carries over
        // unchanged, including -1.
        return new PagedEnumerableImplementation<TResult>(source.Items.Select(selector), source.PageIndex, source.PageSize, source.TotalItemCount);
    }

    private class PagedEnumerableImplementation<T> : IPagedEnumerable<T>
    {
        public PagedEnumerableImplementation(IEnumerable<T> items, int pageIndex, int pageSize, int totalItemCount)
        {
            Items = items;
            PageIndex = pageIndex;
            PageSize = pageSize;
            TotalItemCount = totalItemCount;
        }

        public IEnumerable<T> Items { get; }

        public int PageIndex { get; }

        public int PageSize { get; }

        public int TotalItemCount { get; }

        public IEnumerator<T> GetEnumerator()
        {
            return Items.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    private class EmptyPagedEnumerable<TElement>
    {
        /// <summary>
        /// One shared instance exists per element type, with page size and total count both 0.
        /// </summary>
        public static readonly IPagedEnumerable<TElement> Instance = new PagedEnumerableImplementation<TElement>(Enumerable.Empty<TElement>(), pageIndex: 0, pageSize: 0, totalItemCount: 0);
    }
}
