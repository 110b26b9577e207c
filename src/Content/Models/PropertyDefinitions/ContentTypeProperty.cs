/*
 * Holds the fields every property definition shares and is the base that the concrete property
 * classes extend. Those fields are the data type, format, display name and description, the
 * required and localized flags, group, sort order, editor names and editor settings. Type is fixed
 * at construction: a derived class passes its PropertyDataType to the first constructor, or the
 * copy constructor takes it from the source, and nothing can change it afterwards. The
 * JsonPropertyOrder values run from -100 for Type up to -69 for EditorSettings, below the -51 to
 * -45 used by list members. Wherever ordering is applied, the shared members are therefore written
 * first.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics;
using System.Text.Json.Serialization;
using Dalnonix.Cms.Forms.Core.Content.Models.Json;
using Dalnonix.Cms.Forms.Core.Content.Models.PropertyDefinitions.Settings;

namespace Dalnonix.Cms.Forms.Core.Content.Models.PropertyDefinitions;

/// <summary>
/// Represents an <see cref="IContentTypeProperty"/> item.
/// </summary>
[JsonConverter(typeof(ContentTypePropertyConverter))]
internal abstract class ContentTypeProperty : IContentTypeProperty
{
    private EditorSettingsDictionary _editorSettings;

    /// <summary>
    /// Gets the data type of the property.
    /// </summary>
    /// <remarks>
    /// This is going to be the JSON object type of the property definition.
    /// </remarks>
    [JsonPropertyOrder(-100)]
    public PropertyDataType Type { get; }

    /// <summary>
    /// Gets or sets the data format related to the property value.
    /// </summary>
    /// <remarks>
    /// When specified, "type" must also be specified. If not specified, it is assumed to be a free text.
    /// E.g., "ddd MM/yyyy hh:mm:ss"
    /// </remarks>
    [JsonPropertyOrder(-96)]
    public string? Format { get; set; }

    /// <summary>
    /// Gets or sets the property's display name.
    /// </summary>
    [JsonPropertyOrder(-94)]
    [MaxLength(255, ErrorMessage = "The property display name must be a string with a maximum length of '255'.")]
    public string? DisplayName { get; set; }

    /// <summary>
    /// Gets or sets the property's description.
    /// </summary>
    [JsonPropertyOrder(-92)]
    [MaxLength(2000, ErrorMessage = "The property description must be a string with a maximum length of '2000'.")]
    public string? Description { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether the property is required or not.
    /// </summary>
    [JsonPropertyOrder(-90)]
    public bool Required { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether the property is language specific.
    /// </summary>
    [JsonPropertyOrder(-85)]
    public bool Localized { get; set; }

    /// <summary>
    /// Gets or sets the group id that the property should be displayed in.
    /// </summary>
    /// <remarks>
    /// Use the Group.id property if the property must appear in different group.
    /// </remarks>
    [JsonPropertyOrder(-80)]
    public string? Group { get; set; }

    /// <summary>
    /// Gets or sets the priority for the given property, determines the order of the properties on the screen.
    /// </summary>
    [JsonPropertyOrder(-75)]
    public int SortOrder { get; set; }

    /// <summary>
    /// Gets or sets the space-separated values of predefined properties to attach to the editor.
    /// </summary>
    /// <remarks>
    /// Possible values:
    /// hideLabel hidden multiple readOnly monospaced largeText
    /// </remarks>
    [JsonPropertyOrder(-70)]
    public string? Editor { get; set; }

    /// <summary>
    /// Gets or sets the property editor settings, where the editor allow the developers to customize the behavior of the editing experience.
    /// show as ViewAndUpdate, ReadOnly, or Update etc.
    /// </summary>
    [JsonPropertyOrder(-69)]
    public EditorSettingsDictionary EditorSettings
    {
        // Returns the live dictionary, so callers can add or change settings even though the
        // property itself can only be replaced at initialization.
        get => _editorSettings;
        // A null given to the init accessor becomes an empty dictionary, so EditorSettings is
        // never null.
        init => _editorSettings = value ?? [];
    }

    /// <summary>
    /// Interface readers get the AsReadOnly view of the same dictionary. The attributes keep this
    /// member out of IntelliSense and the debugger's member list.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    IEditorSettingsDictionary IContentTypeProperty.EditorSettings => _editorSettings.AsReadOnly();

    /// <summary>
    /// Initializes a new instance of the <see cref="ContentTypeProperty"/> class.
    /// </summary>
    /// <param name="type">The data type of the property.</param>
    public ContentTypeProperty(PropertyDataType type)
    {
        // Only Type comes from the caller. DisplayName, Description and Group start as empty
        // strings, while Format and Editor stay null. Required, Localized and SortOrder keep
        // false, false and 0.
        Type = type;
        DisplayName = string.Empty;
        Description = string.Empty;
        Group = string.Empty;
        _editorSettings = new EditorSettingsDictionary();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ContentTypeProperty"/> class using the specified source content type property.
    /// </summary>
    /// <param name="source">The content type property to be used as the data source.</param>
    /// <exception cref="ArgumentNullException">
    /// <paramref name="source"/> is <see langword="null" />.
    /// </exception>
    public ContentTypeProperty(IContentTypeProperty source)
    {
        // Must come first because every assignment below reads from source.
        ArgumentNullException.ThrowIfNull(source);

        // Taking Type from the source means a copy keeps the source's data type, whatever class
        // builds it.
        Type = source.Type;
        Format = source.Format;
        DisplayName = source.DisplayName;
        Description = source.Description;
        Required = source.Required;
        Localized = source.Localized;
        SortOrder = source.SortOrder;
        Group = source.Group;
        Editor = source.Editor;
        // A new EditorSettingsDictionary instance is built from the source's settings rather than
        // reusing the source's dictionary object.
        _editorSettings = new EditorSettingsDictionary(source.EditorSettings);
    }
}
