/*
 * Defines a single property whose data type is passed in at construction rather than fixed by the
 * class, plus an optional content type identifier. The parameterized constructor is marked as the
 * JSON constructor.
 */
using System.Text.Json.Serialization;

namespace Dalnonix.Cms.Forms.Core.Content.Models.PropertyDefinitions;

/// <summary>
/// Represents an <see cref="IGenericProperty"/> item.
/// </summary>
internal sealed class GenericProperty : ContentTypeProperty, IGenericProperty
{
    /// <summary>
    /// Gets a unique identifier of the Dalnonix Content data type to be used when creating content. 
    /// Primarily used when the type is set to content or contentReference.
    /// </summary>
    public string? ContentType { get; init; }

    /// <summary>
    /// Initializes a new instance of the <see cref="GenericProperty"/> class.
    /// </summary>
    /// <param name="type">The data type of the property.</param>
    /// <param name="contentType">A unique identifier of the Dalnonix Content data type.</param>
    [JsonConstructor]
    public GenericProperty(PropertyDataType type = default, string? contentType = null)
        : base(type)
    {
        // Omitting type gives default(PropertyDataType), which equals an empty-named type, and
        // IsDefined returns false for it.
        ContentType = contentType;
    }
}
