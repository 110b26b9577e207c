/*
 * Maps platform content types to the public type model and translates type keys. Public keys equal
 * the internal type names. An incoming key that starts with "Custom:", matched case-insensitively,
 * has that prefix stripped before use. MapToPublic(int) loads the type by ID and returns only its
 * key.
 */
using EPiServer.DataAbstraction;
using Dalnonix.Cms.Forms.Core.Content.Models;
using System;

namespace Dalnonix.Cms.Forms.Core.Content.ModelMapping;

internal sealed class ContentTypeMapper
{
    private readonly IContentTypeRepository _contentTypeRepository;
    private readonly ContentBaseTypeMapper _contentBaseTypeMapper;

    internal const string DuplicatePrefix = "Custom:";

    public ContentTypeMapper(IContentTypeRepository contentTypeRepository, ContentBaseTypeMapper contentBaseTypeMapper)
    {
        _contentTypeRepository = contentTypeRepository ?? throw new ArgumentNullException(nameof(contentTypeRepository));
        _contentBaseTypeMapper = contentBaseTypeMapper ?? throw new ArgumentNullException(nameof(contentBaseTypeMapper));
    }

    public static string MapKeyToPublic(string internalKey)
    {
        // Nothing special needed for form. Other contents have aliases or custom types...
        return internalKey;
    }

    public static string MapKeyToInternal(string publicKey)
    {
        if (publicKey.StartsWith(DuplicatePrefix, StringComparison.OrdinalIgnoreCase))
        {
            // The prefix is removed by length, so its own casing doesn't matter:
            // "custom:TextBlock" becomes "TextBlock".
            return publicKey[DuplicatePrefix.Length..];
        }
        return publicKey;
    }

    public string MapToPublic(int contentTypeID)
    {
        var contentType = _contentTypeRepository.Load(contentTypeID);
        return MapKeyToPublic(contentType.Name);
    }

    public IContentType MapToPublic(EPiServer.DataAbstraction.ContentType internalType)
    {
        // A null display name or description becomes an empty string. A missing created or saved
        // time becomes DateTimeOffset.MinValue, and a missing editor becomes an empty string, so
        // the public type never carries null in these fields.
        IContentType publicType = new Content.Models.ContentType(MapKeyToPublic(internalType.Name), _contentBaseTypeMapper.MapToPublic(internalType.Base))
        {
            DisplayName = internalType.DisplayName ?? string.Empty,
            Description = internalType.Description ?? string.Empty,
            SortOrder = internalType.SortOrder,
            Created = internalType.Created?.ToTimeStamp() ?? DateTimeOffset.MinValue,
            LastModified = internalType.Saved?.ToTimeStamp() ?? DateTimeOffset.MinValue,
            LastModifiedBy = internalType.SavedBy ?? string.Empty
        };
        return publicType;
    }
}
