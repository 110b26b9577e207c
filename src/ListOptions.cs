using System.ComponentModel.DataAnnotations;

namespace Dalnonix.Cms.Forms.Core;

/// <summary>
/// Options for retrieving a list of resources.
/// </summary>
/// <param name="PageIndex">The zero based page index.</param>
/// <param name="PageSize">The number of items per page to fetch.</param>
public abstract record ListOptions(
    [property: Range(0, ListOptions.MaxPageIndex, ParseLimitsInInvariantCulture = true)]
    int PageIndex = 0,
    [property: Range(1, ListOptions.MaxPageSize, ParseLimitsInInvariantCulture = true)]
    int PageSize = ListOptions.DefaultPageSize)
    {
        /// <summary>
        /// The maximum page index.
        /// </summary>
        public const int MaxPageIndex = 10000;

        /// <summary>
        /// The maximum page size.
        /// </summary>
        public const int MaxPageSize = 10000;

        /// <summary>
        /// The default page size.
        /// </summary>
        public const int DefaultPageSize = 100;
    }
