using System.Text.Json.Serialization;

namespace Dalnonix.Cms.Forms.Core.Content.Models.PropertyDefinitions;

/// <summary>
/// Defines custom or well-known string property format.
/// </summary>
internal interface IPropertyFormat
{
    /// <summary>
    /// Gets the format name/key.
    /// </summary>
    string Key { get; }

    /// <summary>
    /// Gets the original data type of the format.
    /// </summary>
    PropertyDataType DataType { get; }

    /// <summary>
    /// Gets the display name of the format.
    /// </summary>
    string DisplayName { get; }

    /// <summary>
    /// Gets the editor name suggested for capturing the value.
    /// </summary>
    string Editor { get; }

    /// <summary>
    /// Gets the value indicating whether the format is marked as deleted.
    /// </summary>
    [JsonPropertyName("deleted")]
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingDefault)]
    bool IsDeleted { get; }
}
