/*
 * Describes a named group of properties. Its key is fixed at construction, and it also carries a
 * display name, a source and a sort order. A group is built from a key when deserialized, or
 * copied from another group.
 */
using System.ComponentModel.DataAnnotations;
using System.Diagnostics;
using System.Text.Json.Serialization;

namespace Dalnonix.Cms.Forms.Core.Content.Models;

[DebuggerDisplay("{Key}")]
internal class PropertyGroup : IPropertyGroup
{
    [JsonConstructor]
    public PropertyGroup(string key)
    {
        // Display name and source start as empty strings rather than null, and SortOrder stays 0.
        Key = key;
        DisplayName = "";
        Source = "";
    }

    public PropertyGroup(IPropertyGroup source)
    {
        ArgumentNullException.ThrowIfNull(source);
        Key = source.Key;
        DisplayName = source.DisplayName;
        Source = source.Source;
        SortOrder = source.SortOrder;
    }

    [Required(AllowEmptyStrings = false, ErrorMessage = "The property group key is required.")]
    [MaxLength(100, ErrorMessage = "The property group key must be a string with a maximum length of '100' characters.")]
    public string Key { get; }

    [MaxLength(100, ErrorMessage = "The property group display name must be a string with a maximum length of '100' characters.")]
    public string DisplayName { get; set; }

    public string Source { get; init; }

    public int SortOrder { get; set; }
}
