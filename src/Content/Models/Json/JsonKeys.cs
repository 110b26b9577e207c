/*
 * Camel-case JSON property names for content, content types and their properties; JsonKeysLower
 * holds lower-case copies of most of them under the same constant names.
 */
namespace Dalnonix.Cms.Forms.Core.Content.Models.Json;

internal static class JsonKeys
{
    public const string AllowedTypes = "allowedTypes";
    public const string Container = "container";
    public const string Content = "content";
    /// <summary>
    /// ContentType and ContentTypes differ only by the trailing s, so a typo silently picks the
    /// other key.
    /// </summary>
    public const string ContentType = "contentType";
    /// <summary>
    /// ContentTypes, Height, Item, Pregenerated, Reference, Segments, Values, Versions and Width
    /// have no lower-case copy in JsonKeysLower.
    /// </summary>
    public const string ContentTypes = "contentTypes";
    public const string DelayPublishUntil = "delayPublishUntil";
    public const string Description = "description";
    public const string DisplayOption = "displayOption";
    public const string DisplayOptions = "displayOptions";
    public const string DisplayName = "displayName";
    public const string Editor = "editor";
    public const string EditorSettings = "editorSettings";
    /// <summary>
    /// The JSON name is "enum", shorter than the constant's name.
    /// </summary>
    public const string Enumeration = "enum";
    public const string Expired = "expired";
    public const string Format = "format";
    public const string Group = "group";
    public const string Height = "height";
    public const string Id = "id";
    public const string Item = "item";
    public const string Items = "items";
    public const string ImageDescriptor = "imageDescriptor";
    public const string Key = "key";
    public const string LastModified = "lastModified";
    public const string LastModifiedBy = "lastModifiedBy";
    public const string Locale = "locale";
    public const string Localized = "localized";
    public const string Maximum = "maximum";
    public const string MaxItems = "maxItems";
    public const string MaxLength = "maxLength";
    public const string Minimum = "minimum";
    public const string MinItems = "minItems";
    public const string MinLength = "minLength";
    public const string Name = "name";
    public const string Owner = "owner";
    public const string Pattern = "pattern";
    public const string Pregenerated = "pregenerated";
    public const string Properties = "properties";
    public const string Published = "published";
    public const string Reference = "reference";
    public const string RestrictedTypes = "restrictedTypes";
    public const string Required = "required";
    public const string RouteSegment = "routeSegment";
    public const string Segments = "segments";
    public const string SegmentationGroup = "segmentationGroup";
    public const string SortOrder = "sortOrder";
    public const string Status = "status";
    public const string Type = "type";
    /// <summary>
    /// Value and Values likewise differ only in the final letter.
    /// </summary>
    public const string Value = "value";
    public const string Values = "values";
    public const string Version = "version";
    public const string Versions = "versions";
    public const string Width = "width";
}
