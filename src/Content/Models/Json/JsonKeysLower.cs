/*
 * Lower-case forms of the JSON keys in JsonKeys under the same constant names, e.g.
 * "lastModifiedBy" as "lastmodifiedby"; single-word keys such as "container" are unchanged. It
 * covers only part of JsonKeys.
 */
namespace Dalnonix.Cms.Forms.Core.Content.Models.Json;

internal static class JsonKeysLower
{
    public const string AllowedTypes = "allowedtypes";
    public const string Container = "container";
    public const string Content = "content";
    public const string ContentType = "contenttype";
    public const string DelayPublishUntil = "delaypublishuntil";
    public const string Description = "description";
    /// <summary>
    /// DisplayName is listed before DisplayOption here, unlike in JsonKeys; the order has no effect
    /// on the values.
    /// </summary>
    public const string DisplayName = "displayname";
    public const string DisplayOption = "displayoption";
    public const string DisplayOptions = "displayoptions";
    public const string Editor = "editor";
    public const string EditorSettings = "editorsettings";
    /// <summary>
    /// Enumeration stays "enum", as in JsonKeys.
    /// </summary>
    public const string Enumeration = "enum";
    public const string Expired = "expired";
    public const string Format = "format";
    public const string Group = "group";
    public const string Id = "id";
    public const string Items = "items";
    public const string ImageDescriptor = "imagedescriptor";
    public const string Key = "key";
    public const string LastModified = "lastmodified";
    public const string LastModifiedBy = "lastmodifiedby";
    public const string Locale = "locale";
    public const string Localized = "localized";
    public const string Maximum = "maximum";
    public const string MaxItems = "maxitems";
    public const string MaxLength = "maxlength";
    public const string Minimum = "minimum";
    public const string MinItems = "minitems";
    public const string MinLength = "minlength";
    public const string Name = "name";
    public const string Owner = "owner";
    public const string Pattern = "pattern";
    public const string Published = "published";
    /// <summary>
    /// RestrictedTypes lowers to a single run of letters, "restrictedtypes", so the word boundary
    /// is lost.
    /// </summary>
    public const string RestrictedTypes = "restrictedtypes";
    public const string Required = "required";
    public const string RouteSegment = "routesegment";
    public const string SegmentationGroup = "segmentationgroup";
    public const string SortOrder = "sortorder";
    public const string Status = "status";
    public const string Type = "type";
    public const string Version = "version";
}
