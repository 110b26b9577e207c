using System.Text.Json.Serialization;

namespace Dalnonix.Cms.Forms.Core.Content.Models.PropertyDefinitions;

/// <summary>
/// Defines an item in an array property.
/// </summary>
internal interface IListPropertyItem
{
    /// <summary>
    /// Gets the type name of the property.
    /// </summary>
    [JsonPropertyOrder(-100)]
    PropertyDataType Type { get; }

    /// <summary>
    /// Gets the JSON schema format of the property.
    /// </summary>
    [JsonPropertyOrder(-96)]
    string? Format { get; }
}
