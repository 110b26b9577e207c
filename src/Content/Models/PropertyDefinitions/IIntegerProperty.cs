using System.Text.Json.Serialization;
using Dalnonix.Cms.Forms.Core.Content.Models.DataAnnotations;
using Dalnonix.Cms.Forms.Core.Content.Models.PropertyDefinitions.Settings;

namespace Dalnonix.Cms.Forms.Core.Content.Models.PropertyDefinitions;

/// <summary>
/// Defines an integer property.
/// </summary>
internal interface IIntegerProperty : IContentTypeProperty
{
    /// <summary>
    /// Gets minimum allowed number.
    /// </summary>
    int? Minimum { get; }

    /// <summary>
    /// Gets maximum allowed number.
    /// </summary>
    [GreaterThan(nameof(Minimum))]
    int? Maximum { get; }

    /// <summary>
    /// Gets the enumeration constraints.
    /// </summary>
    [JsonPropertyName("enum")]
    IEnumerationSettings<int>? Enumeration { get; }
}
