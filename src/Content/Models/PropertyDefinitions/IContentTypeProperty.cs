using System.Text.Json.Serialization;
using Dalnonix.Cms.Forms.Core.Content.Models.Json;
using Dalnonix.Cms.Forms.Core.Content.Models.PropertyDefinitions.Settings;

namespace Dalnonix.Cms.Forms.Core.Content.Models.PropertyDefinitions;

/// <summary>
/// Defines a property of a content.
/// </summary>
[JsonConverter(typeof(ReadOnlyContentTypePropertyConverter))]
internal interface IContentTypeProperty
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

    /// <summary>
    /// Gets the display name of the property.
    /// </summary>
    [JsonPropertyOrder(-94)]
    string? DisplayName { get; }

    /// <summary>
    /// Gets the description of the property.
    /// </summary>
    [JsonPropertyOrder(-92)]
    string? Description { get; }

    /// <summary>
    /// Gets a value indicating whether the property value is localized.
    /// </summary>
    [JsonPropertyOrder(-90)]
    bool Localized { get; }

    /// <summary>
    /// Gets a value indicating whether the property value must be specified.
    /// </summary>
    [JsonPropertyOrder(-85)]
    bool Required { get; }

    /// <summary>
    /// Gets the group name to which the property belongs.
    /// </summary>
    [JsonPropertyOrder(-80)]
    string? Group { get; }

    /// <summary>
    /// Gets the relative order of the property in the group.
    /// </summary>
    [JsonPropertyOrder(-75)]
    int SortOrder { get; }

    /// <summary>
    /// Gets the editor name to use to capture the property value.
    /// </summary>
    [JsonPropertyOrder(-70)]
    string? Editor { get; }

    /// <summary>
    /// Gets the editor settings.
    /// </summary>
    [JsonPropertyOrder(-69)]
    IEditorSettingsDictionary? EditorSettings { get; }
}
