using System.Text.Json.Serialization;
using Dalnonix.Cms.Forms.Core.Content.Models.PropertyDefinitions.Settings;

namespace Dalnonix.Cms.Forms.Core.Content.Models.PropertyDefinitions;

/// <summary>
/// List property item for numeric values.
/// </summary>
internal interface IIntegerListItem : IListPropertyItem
{
    /// <summary>
    /// Gets minimum allowed number.
    /// </summary>
    int? Minimum { get; }

    /// <summary>
    /// Gets maximum allowed number.
    /// </summary>
    int? Maximum { get; }

    /// <summary>
    /// Gets the enumeration constraints.
    /// </summary>
    [JsonPropertyName("enum")]
    IEnumerationSettings<int>? Enumeration { get; }
}
