using System;

namespace Dalnonix.Cms.Forms.Core.Content.Models.PropertyDefinitions;

/// <summary>
/// Represents a date and time list property item with minimum and maximum constraints.
/// </summary>
internal interface IDateTimeListItem : IListPropertyItem
{
    /// <summary>
    /// Gets the minimum date.
    /// </summary>
    DateTimeOffset? Minimum { get; }

    /// <summary>
    /// Gets the maximum date.
    /// </summary>
    DateTimeOffset? Maximum { get; }
}
