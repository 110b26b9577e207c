/*
 * Describes a named data format. It pairs a Key, validated to at most 50 characters, with the
 * PropertyDataType it applies to, along with a display name, editor names and a deleted flag. Key
 * and DataType are set only by the constructors: JSON deserialization supplies them by parameter
 * name through the attributed constructor, and the settable members are filled afterwards.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics;
using System.Text.Json.Serialization;

namespace Dalnonix.Cms.Forms.Core.Content.Models.PropertyDefinitions;

/// <summary>
/// Represents a <see cref="IPropertyFormat"/> item.
/// </summary>
[DebuggerDisplay("{DisplayName,nq} ({DataType})")]
internal class PropertyFormat : IPropertyFormat
{
    /// <summary>
    /// Gets the unique identifier of the Dalnonix Content data type.
    /// </summary>
    [MaxLength(50)]
    public string Key { get; }

    /// <summary>
    /// Gets the JSON object type of the property definition.
    /// </summary>
    public PropertyDataType DataType { get; }

    /// <summary>
    /// Gets or sets the user-friendly display name the Dalnonix Content data type.
    /// </summary>
    public string DisplayName { get; set; }

    /// <summary>
    /// Gets or sets the property editors.
    /// </summary>
    /// <remarks>
    /// Space-separated list of editors, which may be predefined or plugged in additionally.
    /// E.g., "imagepicker ej_link html orv_color_picker orv_google_map orv_multi_link"
    /// </remarks>
    public string? Editor { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether the media type has been marked as deleted.
    /// </summary>
    [JsonPropertyName("deleted")]
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingDefault)]
    public bool IsDeleted { get; set; }

    /// <summary>
    /// Initializes a new instance of the <see cref="IPropertyFormat"/> class.
    /// </summary>
    [JsonConstructor]
    public PropertyFormat(string key, PropertyDataType dataType)
    {
        // Key is stored as given. Neither null nor length is checked here, and the 50-character
        // limit applies only when validation runs.
        Key = key;
        DataType = dataType;
        // DisplayName is non-nullable, so it starts empty until a caller or the deserializer sets
        // it. Editor stays null and IsDeleted false.
        DisplayName = string.Empty;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="IPropertyFormat"/> class
    /// using the specified source property format.
    /// </summary>
    /// <param name="source">The property format to be used as the data source.</param>
    /// <exception cref="ArgumentNullException">
    /// <paramref name="source"/> is <see langword="null" />.
    /// </exception>
    public PropertyFormat(IPropertyFormat source)
    {
        // Checked before any field is read, so a null source throws ArgumentNullException rather
        // than failing partway through.
        ArgumentNullException.ThrowIfNull(source);

        Key = source.Key;
        DataType = source.DataType;
        DisplayName = source.DisplayName;
        Editor = source.Editor;
        // In JSON this flag is named deleted and omitted whenever it is false, so a format that
        // isn't deleted is written without the field.
        IsDeleted = source.IsDeleted;
    }
}
