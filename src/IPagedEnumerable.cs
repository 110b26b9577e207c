namespace Dalnonix.Cms.Forms.Core;

/// <summary>
/// Represents a sequence of items that is optionally paged.
/// </summary>
/// <typeparam name="T">The type of the items to enumerate.</typeparam>
public interface IPagedEnumerable<out T> : IEnumerable<T>
{
    /// <summary>
    /// Specifies the items returned.
    /// </summary>
    IEnumerable<T> Items { get; }

    /// <summary>
    /// Specifies the zero based page index.
    /// 
    /// A value of <c>-1</c> indicates that no paging has been applied.
    /// </summary>
    int PageIndex { get; }

    /// <summary>
    /// Specifies the number of items per page.
    /// 
    /// A value of <c>-1</c> indicates that no paging has been applied.
    /// </summary>
    int PageSize { get; }

    /// <summary>
    /// Specifies the total number of items across all pages.
    /// 
    /// A value of <c>-1</c> indicates that no paging has been applied.
    /// </summary>
    int TotalItemCount { get; }

    /// <summary>
    /// Specifies whether the current instance is paged and holds all items on a single page.
    /// </summary>
    /// <returns><c>true</c> if paging was applied and all items fit on the first page, otherwise <c>false</c>.</returns>
    bool IsSinglePage() => TotalItemCount is not -1 && PageIndex is 0 && PageSize >= TotalItemCount;
}
