using System.Collections.Generic;

namespace Dalnonix.Cms.Forms.Core.Content.Models.PropertyDefinitions;

/// <summary>
/// Defines a property that holds a content.
/// </summary>
internal interface IContentProperty : IContentTypeProperty
{
    /// <summary>
    /// Gets the allowed types.
    /// </summary>
    IReadOnlyList<string>? AllowedTypes { get; }

    /// <summary>
    /// Gets the restricted types.
    /// </summary>
    IReadOnlyList<string>? RestrictedTypes { get; }
}
