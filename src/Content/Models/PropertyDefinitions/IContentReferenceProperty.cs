using System.Collections.Generic;

namespace Dalnonix.Cms.Forms.Core.Content.Models.PropertyDefinitions;

/// <summary>
/// Defines a property that holds a reference to a content.
/// </summary>
internal interface IContentReferenceProperty : IContentTypeProperty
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
