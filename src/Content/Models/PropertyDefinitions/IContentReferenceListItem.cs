using System.Collections.Generic;

namespace Dalnonix.Cms.Forms.Core.Content.Models.PropertyDefinitions;

/// <summary>
/// List property item with content reference type allow/restrict lists.
/// </summary>
internal interface IContentReferenceListItem : IListPropertyItem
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
