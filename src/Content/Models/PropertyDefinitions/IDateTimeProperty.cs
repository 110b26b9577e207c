using System;

namespace Dalnonix.Cms.Forms.Core.Content.Models.PropertyDefinitions;

/// <summary>
/// Defines a property of a content that holds a date and time value.
/// </summary>
internal interface IDateTimeProperty : IContentTypeProperty
{
    /// <summary>
    /// Gets minimum allowed date.
    /// </summary>
    DateTimeOffset? Minimum { get; }

    /// <summary>
    /// Gets maximum allowed date.
    /// </summary>
    DateTimeOffset? Maximum { get; }
}
