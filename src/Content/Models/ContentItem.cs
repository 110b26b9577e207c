/*
 * A content item with its identity, locale, version and publishing state, built either from a
 * content type or from the key of one.
 */
namespace Dalnonix.Cms.Forms.Core.Content.Models;

internal class ContentItem : ContentData, IContentItem
{
    /// <summary>
    /// Takes the content type key and property schema from the content type, and requires a locale.
    /// </summary>
    public ContentItem(IContentType contentType, string key, string locale)
        : base(contentType)
    {
        Key = key;
        Locale = locale;
    }

    /// <summary>
    /// For when only the content type key is known: the properties get an empty schema, and Locale
    /// stays empty unless it is set by an initializer.
    /// </summary>
    public ContentItem(string contentType, string key)
        : base(contentType, new ContentPropertyDictionary())
    {
        Key = key;
    }

    public string Key { get; }

    public string Locale { get; init; } = string.Empty;

    /// <summary>
    /// A null content type key reads as an empty string.
    /// </summary>
    public string ContentType => ContentTypeKey ?? string.Empty;

    public string DisplayName { get; init; } = string.Empty;

    public string Version { get; init; } = string.Empty;

    public VersionStatus Status { get; set; }

    public DateTimeOffset? Published { get; set; }

    public DateTimeOffset? Expired { get; set; }

    public DateTimeOffset? DelayPublishUntil { get; set; }

    public DateTimeOffset LastModified { get; set; }

    public string LastModifiedBy { get; set; } = string.Empty;

    public string? Container { get; init; }

    public string? Owner { get; init; }

    public string RouteSegment { get; set; } = string.Empty;
}
