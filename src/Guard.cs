/*
 * Checks paging options before a list query. It throws `ArgumentNullException` when the options
 * are null, and `ArgumentOutOfRangeException` when `PageIndex` is outside 0 to 10000 or `PageSize`
 * is outside 1 to 10000, naming the caller's argument expression.
 */
using System.Runtime.CompilerServices;

namespace Dalnonix.Cms.Forms.Core;

internal static class Guard
{
    public static void VerifyListOptions(ListOptions options, [CallerArgumentExpression(nameof(options))] string? paramName = null)
    {
        ArgumentNullException.ThrowIfNull(options, paramName);

        if (options.PageIndex is < 0 or > ListOptions.MaxPageIndex)
        {
            throw new ArgumentOutOfRangeException(paramName, $"The field {nameof(ListOptions.PageIndex)} must be between 0 and {ListOptions.MaxPageIndex}.");
        }

        if (options.PageSize is < 1 or > ListOptions.MaxPageSize)
        {
            throw new ArgumentOutOfRangeException(paramName, $"The field {nameof(ListOptions.PageSize)} must be between 1 and {ListOptions.MaxPageSize}.");
        }
    }
}
