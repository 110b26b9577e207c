/*
 * Defines list items that hold components, each tied to the key of a component type.
 */
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace Dalnonix.Cms.Forms.Core.Content.Models.PropertyDefinitions;

internal sealed class ComponentListItem : ListPropertyItem, IComponentListItem
{
    public ComponentListItem()
        : this("")
    {
    }

    public ComponentListItem(string contentType)
        : base(PropertyDataType.Component, null)
    {
        ArgumentNullException.ThrowIfNull(contentType);
        // Null is rejected, but the parameterless constructor passes an empty key. The Required
        // check on ContentType reports an empty key as invalid until a key is set.
        ContentType = contentType;
    }

    public ComponentListItem(IComponentListItem source)
        : base(source)
    {
        ArgumentNullException.ThrowIfNull(source);
        ContentType = source.ContentType;
    }

    [JsonPropertyOrder(-99)]
    [Required(AllowEmptyStrings = false, ErrorMessage = "The content type key is required.")]
    [MaxLength(50, ErrorMessage = "The content type key must be a string with a maximum length of '50'.")]
    public string ContentType { get; init; }
}
