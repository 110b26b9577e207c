using System.Text.Json.Serialization;

namespace Dalnonix.Cms.Forms.Core.Content.Models.PropertyDefinitions;

/// <summary>
/// Defines a property that holds a list of values.
/// </summary>
internal interface IListProperty : IContentTypeProperty
{
    /// <summary>
    /// Gets the item property definition.
    /// </summary>
    [JsonPropertyOrder(-45)]
    IListPropertyItem Items { get; }

    /// <summary>
    /// Gets the minimum number of items.
    /// </summary>
    [JsonPropertyOrder(-51)]
    [JsonPropertyName("minItems")]
    int? MinimumItems { get; }

    /// <summary>
    /// Gets the maximum number of items.
    /// </summary>
    [JsonPropertyOrder(-50)]
    [JsonPropertyName("maxItems")]
    int? MaximumItems { get; }
}
