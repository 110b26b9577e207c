/*
 * Metadata of a content item: its key, type and per-locale info, its container and owner, and who
 * created or deleted it and when. Key, Container and Owner carry ContentKey.
 */
using Dalnonix.Cms.Forms.Core.Content.Models.DataAnnotations;

namespace Dalnonix.Cms.Forms.Core.Content.Models;

internal interface IContentMetadata
{
    [ContentKey]
    string Key { get; }

    string ContentType { get; }

    IReadOnlyDictionary<string, ContentLocaleInfo> Locales { get; }

    [ContentKey]
    string? Container { get; }

    bool HasItems { get; }

    [ContentKey]
    string? Owner { get; }

    DateTimeOffset Created { get; }

    string? CreatedBy { get; }

    DateTimeOffset? Deleted { get; }

    string? DeletedBy { get; }
}
