using System.Text.Json.Serialization;
using Dalnonix.Cms.Forms.Core.Content.Models.PropertyDefinitions.Settings;

namespace Dalnonix.Cms.Forms.Core.Content.Models.PropertyDefinitions;

/// <summary>
/// Represents a floating point number property.
/// </summary>
internal interface IFloatProperty : IContentTypeProperty
{
    /// <summary>
    /// Gets minimum allowed number.
    /// </summary>
    double? Minimum { get; }

    /// <summary>
    /// Gets maximum allowed number.
    /// </summary>
    double? Maximum { get; }

    /// <summary>
    /// Gets the enumeration constraints.
    /// </summary>
    [JsonPropertyName("enum")]
    IEnumerationSettings<double>? Enumeration { get; }
}
