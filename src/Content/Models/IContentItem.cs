/*
 * A content item: content data together with its key, locale, content type key, version and
 * publishing state.
 */
namespace Dalnonix.Cms.Forms.Core.Content.Models;

internal interface IContentItem : IContentData
{
    string Key { get; }

    string Locale { get; }

    string ContentType { get; }

    string DisplayName { get; }

    string Version { get; }

    VersionStatus Status { get; }

    DateTimeOffset? Published { get; }

    DateTimeOffset? Expired { get; }

    DateTimeOffset? DelayPublishUntil { get; }

    DateTimeOffset LastModified { get; }

    string LastModifiedBy { get; }

    string? Container { get; }

    string? Owner { get; }

    string RouteSegment { get; }
}
