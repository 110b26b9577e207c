/*
 * Loads EPiServer content for a content key by mapping the key's GUID to a permanent link and then
 * to a content reference. Each step that cannot resolve returns null: a malformed key, an unknown
 * culture, an unknown link, a non-numeric version or a failed load. A loaded item then passes a
 * deletion check and a read access check, and a denied read either throws AccessDeniedException or
 * returns null. The reference overload honours locale, version and fallback, while the string
 * overload always loads the master language.
 */
using EPiServer;
using EPiServer.Core;
using EPiServer.Security;
using EPiServer.Web;
using Dalnonix.Cms.Forms.Core.Content.Models;
using System.Globalization;
using ContentReference = EPiServer.Core.ContentReference;

namespace Dalnonix.Cms.Forms.Core.Content;

internal class EPiContentRepository
{
    public EPiContentRepository(IPermanentLinkMapper permanentLinkMapper, IContentRepository contentRepository, IContentAccessEvaluator contentAccessEvaluator)
    {
        _permanentLinkMapper = permanentLinkMapper ?? throw new ArgumentNullException(nameof(permanentLinkMapper));
        _contentRepository = contentRepository ?? throw new ArgumentNullException(nameof(contentRepository));
        _contentAccessEvaluator = contentAccessEvaluator ?? throw new ArgumentNullException(nameof(contentAccessEvaluator));
    }

    /// <summary>
    /// Gets a content item for the given reference (key, locale, version).
    /// </summary>
    /// <param name="reference">A content item reference.</param>
    /// <param name="resolveVersion">Optional. Whether to get the authoritative version.</param>
    /// <param name="allowDeleted">Optional. Whether to get the item even if has been deleted (moved to Waste Basket).</param>
    /// <param name="allowFallback">Optional. Whether to fall back to the item's master language.</param>
    /// <param name="throwWhenRestricted">Optional. Whether to throw an exception if current principle does not have access to the content.</param>
    public IContent? GetContent(Models.ContentReference reference, bool resolveVersion = false, bool allowDeleted = false, bool allowFallback = false, bool throwWhenRestricted = true)
    {
        if (Models.ContentReference.IsNullOrEmpty(reference))
        {
            return null;
        }

        if (!ContentKey.TryParseToGuid(reference.Key, out var permanentLinkId))
        {
            return null;
        }

        if (!CultureInfoHelper.TryGetCulture(reference.Locale, true, out var culture))
        {
            return null;
        }

        // The permanent link mapper turns the key's GUID into the content's current reference; an
        // unknown GUID ends the lookup with null.
        var contentReference = _permanentLinkMapper
            .Find(permanentLinkId)?
            .ContentReference;

        if (contentReference is null)
        {
            return null;
        }

        if (reference.HasVersion())
        {
            // An explicit version wins over resolveVersion: a version of "12" loads work item 12,
            // and "draft" returns null instead of loading another version.
            if (int.TryParse(reference.Version, out var workId))
            {
                // The reference is cloned before WorkID is set, so the reference returned by the
                // mapper is left unchanged.
                contentReference = contentReference.CreateWritableClone();
                contentReference.WorkID = workId;
            }
            else
            {
                return null;
            }
        }
        else if (resolveVersion)
        {
            // The true argument asks the loader for the published version, or the latest one when
            // none is published.
            contentReference = new ContentReference(contentReference.ID, contentReference.WorkID, contentReference.ProviderName, true);
        }

        // With allowFallback a missing translation falls back through the culture's fallback
        // languages to the master language; without it only the requested culture is loaded.
        if (_contentRepository.TryGet<IContent>(contentReference, LoaderOptions.Get(allowFallback, culture), out var content))
        {
            // Deletion is checked before access, so a deleted item returns null without throwing
            // even when the caller lacks read access.
            if (!allowDeleted && content.IsDeleted)
            {
                return null;
            }

            if (!_contentAccessEvaluator.HasAccess(content, null, AccessLevel.Read))
            {
                if (throwWhenRestricted)
                    throw new AccessDeniedException($"Unable to access content item with key '{reference.Key}'.");
                return null;
            }

            return content;
        }

        return null;
    }

    /// <summary>
    /// Gets a content item for the given reference (key, locale, version).
    /// </summary>
    /// <param name="key">A content item reference.</param>
    /// <param name="resolveVersion">Optional. Whether to get the authoritative version.</param>
    /// <param name="allowDeleted">Optional. Whether to get the item even if has been deleted (moved to Waste Basket).</param>
    /// <param name="throwWhenRestricted">Optional. Whether to throw an exception if current principle does not have access to the content.</param>
    public IContent? GetContent(string? key, bool resolveVersion = false, bool allowDeleted = false, bool throwWhenRestricted = true)
    {
        // Takes no locale, version or fallback option: it always loads the master-language item,
        // optionally resolving the published version.
        if (string.IsNullOrEmpty(key))
        {
            return null;
        }

        if (!ContentKey.TryParseToGuid(key, out var permanentLinkId))
        {
            return null;
        }

        var contentReference = _permanentLinkMapper
            .Find(permanentLinkId)?
            .ContentReference;

        if (contentReference is null)
        {
            return null;
        }

        if (resolveVersion)
        {
            contentReference = new ContentReference(contentReference.ID, contentReference.WorkID, contentReference.ProviderName, true);
        }

        if (_contentRepository.TryGet<IContent>(contentReference, LoaderOptions.Master, out var content))
        {
            if (!allowDeleted && content.IsDeleted)
            {
                return null;
            }

            if (!_contentAccessEvaluator.HasAccess(content, null, AccessLevel.Read))
            {
                if (throwWhenRestricted)
                    throw new AccessDeniedException($"Unable to access content item with key '{key}'.");
                return null;
            }

            return content;
        }

        return null;
    }


    /// <summary>
    /// Shares its name with EPiServer.Core.LoaderOptions, which is why the full name is spelled out
    /// inside it.
    /// </summary>
    private static class LoaderOptions
    {
        /// <summary>
        /// One shared instance is reused by every string-key lookup, while Get builds a new options
        /// object on each call.
        /// </summary>
        public static readonly EPiServer.Core.LoaderOptions Master = new()
        {
            LanguageLoaderOption.MasterLanguage()
        };

        public static EPiServer.Core.LoaderOptions Get(bool fallback, CultureInfo? culture = null) =>
            fallback
            ? new()
            {
                LanguageLoaderOption.FallbackWithMaster(culture)
            }
            : new()
            {
                LanguageLoaderOption.Specific(culture)
            };
    }

    private readonly IPermanentLinkMapper _permanentLinkMapper;
    private readonly IContentRepository _contentRepository;
    private readonly IContentAccessEvaluator _contentAccessEvaluator;
}
