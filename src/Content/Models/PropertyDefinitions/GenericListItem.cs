/*
 * Describes a list item whose data type is chosen when the item is created rather than fixed by
 * its class. It can optionally carry a content type identifier in ContentType.
 */
using System.Text.Json.Serialization;

namespace Dalnonix.Cms.Forms.Core.Content.Models.PropertyDefinitions;

/// <summary>
/// Represents a <see cref="IGenericListItem"/> item.
/// </summary>
internal sealed class GenericListItem : ListPropertyItem, IGenericListItem
{
    /// <summary>
    /// Gets a unique identifier of the Dalnonix Content data type to be used when creating content. 
    /// Primarily used when the type is set to content or contentReference.
    /// </summary>
    public string? ContentType { get; init; }

    /// <summary>
    /// Initializes a new instance of the <see cref="GenericListItem"/> class.
    /// </summary>
    public GenericListItem()
        : base(default)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="GenericListItem"/> class.
    /// </summary>
    /// <param name="type">The data type of the list item.</param>
    /// <param name="contentType">A unique identifier of the Dalnonix Content data type.</param>
    [JsonConstructor]
    public GenericListItem(PropertyDataType type = default, string? contentType = null)
        : base(type)
    {
        // This is the constructor marked for JSON. The parameterless constructor instead leaves
        // Type as default, whose ToString is empty, and ContentType null.
        ContentType = contentType;
    }
}
