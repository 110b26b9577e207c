using System;

namespace Dalnonix.Cms.Forms.Core.Content.Models.PropertyDefinitions;

/// <summary>
/// Represents an <see cref="IDateTimeListItem"/> item.
/// </summary>
internal sealed class DateTimeListItem : ListPropertyItem, IDateTimeListItem
{
    /// <summary>
    /// Gets or sets the minimum date/time.
    /// </summary>
    public DateTimeOffset? Minimum { get; set; }

    /// <summary>
    /// Gets or sets the maximum date/time.
    /// </summary>
    public DateTimeOffset? Maximum { get; set; }

    /// <summary>
    /// Initializes a new instance of the <see cref="DateTimeListItem"/> class.
    /// </summary>
    public DateTimeListItem()
        : base(PropertyDataType.DateTime)
    {
    }
}
