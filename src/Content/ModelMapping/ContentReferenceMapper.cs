/*
 * Converts content references and parent or owner locations between platform links and public
 * keys. Outgoing links are resolved through the permanent link map to a GUID key plus a version.
 * Incoming keys are resolved by loading the content through the repository wrapper and taking its
 * link. Container mapping follows a deleted item back to the parent it had before it went to the
 * wastebasket, and owner mapping turns an owner's key into that owner's asset folder.
 */
using EPiServer;
using EPiServer.Core;
using EPiServer.DataAbstraction;
using EPiServer.Web;
using Dalnonix.Cms.Forms.Core.Content.Models;
using System.Globalization;

namespace Dalnonix.Cms.Forms.Core.Content.ModelMapping;

internal class ContentReferenceMapper
{
    private readonly IPermanentLinkMapper _permanentLinkMapper;
    private readonly IParentRestoreRepository _parentRestoreRepository;
    private readonly ContentAssetHelper _contentAssetHelper;
    private readonly EPiContentRepository _epiContentRepository;

    public ContentReferenceMapper(IPermanentLinkMapper permanentLinkMapper, IParentRestoreRepository parentRestoreRepository, ContentAssetHelper contentAssetHelper, EPiContentRepository epiContentRepository)
    {
        _permanentLinkMapper = permanentLinkMapper ?? throw new ArgumentNullException(nameof(permanentLinkMapper));
        _parentRestoreRepository = parentRestoreRepository ?? throw new ArgumentNullException(nameof(parentRestoreRepository));
        _contentAssetHelper = contentAssetHelper ?? throw new ArgumentNullException(nameof(contentAssetHelper));
        _epiContentRepository = epiContentRepository ?? throw new ArgumentNullException(nameof(epiContentRepository));
    }

    public Models.ContentReference MapToPublic(EPiServer.Core.ContentReference contentLink)
    {
        // NOTE: Permanent link map doesn't seem to handle language information.
        if (EPiServer.Core.ContentReference.IsNullOrEmpty(contentLink))
        {
            return Models.ContentReference.Empty;
        }

        // A link with no entry in the permanent link map yields the empty public reference, the
        // same as a null or empty input. A positive work ID such as 42 is kept as version "42".
        PermanentLinkMap linkMap = _permanentLinkMapper.Find(contentLink);
        if (linkMap != null)
        {
            return new Models.ContentReference(ContentKey.FormatAsKey(linkMap.Guid))
            {
                Version = contentLink.WorkID > 0 ? contentLink.WorkID.ToString(CultureInfo.InvariantCulture) : ""
            };
        }
        return Models.ContentReference.Empty;
    }

    /// <summary>
    /// A missing item or a null link gives EmptyReference, never null.
    /// </summary>
    public EPiServer.Core.ContentReference MapToInternal(Models.ContentReference contentReference)
    {
        // NOTE: getting content with a specific version (like in the public content reference) is not possible, as it will set any
        // version you provide of a published page to "DefaultPageVersion" which is not what we want.
        return _epiContentRepository.GetContent(contentReference, false, false, false, true)?.ContentLink ?? EPiServer.Core.ContentReference.EmptyReference;
    }

    public string MapToPublicContainer(EPiServer.Core.IContent content)
    {
        // Only content that is deleted and sits directly under the wastebasket is mapped to its
        // restore parent. Any other content uses its current parent link.
        if (content.IsDeleted && content.ParentLink == EPiServer.Core.ContentReference.WasteBasket)
        {
            var originalParentContentLink = _parentRestoreRepository.GetParentLink(content.ContentLink);
            return MapToPublic(originalParentContentLink)?.Key ?? string.Empty;
        }
        return MapToPublic(content.ParentLink).Key;
    }

    public EPiServer.Core.ContentReference MapToInternalContainer(string container)
    {
        // A null, empty or whitespace container means no container and gives EmptyReference
        // without any lookup.
        if (string.IsNullOrWhiteSpace(container))
        {
            return EPiServer.Core.ContentReference.EmptyReference;
        }
        return MapToInternal(container);
    }

    public EPiServer.Core.ContentReference MapToInternalOwner(string owner, bool createAssetFolderIfMissing)
    {
        EPiServer.Core.ContentReference ownerContentLink = MapToInternal(owner);

        if (EPiServer.Core.ContentReference.IsNullOrEmpty(ownerContentLink))
        {
            return EPiServer.Core.ContentReference.EmptyReference;   // Event if the owner was provided we couldn't find it and in that case we put it in the root folder.
        }

        // Any exception from the asset helper is swallowed and the method returns EmptyReference.
        // The same result comes back when no folder exists and creation was not requested.
        try
        {
            var assetFolder = createAssetFolderIfMissing
                ? _contentAssetHelper.GetOrCreateAssetFolder(ownerContentLink)
                : _contentAssetHelper.GetAssetFolder(ownerContentLink);
            return assetFolder?.ContentLink ?? EPiServer.Core.ContentReference.EmptyReference;
        }
        catch
        {
            // fall back 
        }
        return EPiServer.Core.ContentReference.EmptyReference;
    }

    public EPiServer.Core.ContentReference MapToInternal(string key)
    {
        // Resolves by key with a different set of flags from the reference overload. A missing
        // item gives EmptyReference.
        return _epiContentRepository.GetContent(key, false, false, true)?.ContentLink ?? EPiServer.Core.ContentReference.EmptyReference;
    }
}
