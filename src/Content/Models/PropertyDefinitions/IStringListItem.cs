using System.Text.Json.Serialization;
using Dalnonix.Cms.Forms.Core.Content.Models.PropertyDefinitions.Settings;

namespace Dalnonix.Cms.Forms.Core.Content.Models.PropertyDefinitions;

/// <summary>
/// List property item for textual values.
/// </summary>
internal interface IStringListItem : IListPropertyItem
{
    /// <summary>
    /// Gets the minimum number of characters.
    /// </summary>
    [JsonPropertyName("minLength")]
    int? MinimumLength { get; }

    /// <summary>
    /// Gets the maximum number of characters.
    /// </summary>
    [JsonPropertyName("maxLength")]
    int? MaximumLength { get; }

    /// <summary>
    /// Gets the regular expression pattern to validate the value against.
    /// </summary>
    /// <remarks>
    /// Reference: https://json-schema.org/understanding-json-schema/reference/regular_expressions.html#pattern
    /// </remarks>
    string? Pattern { get; }

    /// <summary>
    /// Gets the enumeration constraints.
    /// </summary>
    [JsonPropertyName("enum")]
    IEnumerationSettings<string>? Enumeration { get; }
}
