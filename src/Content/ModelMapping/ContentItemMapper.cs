/*
 * Builds the public content item from a platform content instance and converts publishing states
 * in both directions. MapToPublic loads the content type through the repository and maps it with
 * the type mapper. It then copies identity, version, naming and publishing data, and hands each
 * property that is neither metadata nor null to the property mapper under the item's locale. The
 * validation helper compares an incoming public value against the stored one, recursing into block
 * properties, so that values that are not language specific stay unchanged outside the master
 * language.
 */
using EPiServer.DataAbstraction;
using EPiServer.SpecializedProperties;
using Dalnonix.Cms.Forms.Core.Content.Models;
using System.Globalization;

namespace Dalnonix.Cms.Forms.Core.Content.ModelMapping;

internal sealed class ContentItemMapper
{
    private readonly IContentTypeRepository _epiContentTypeRepository;
    private readonly ContentTypeMapper _contentTypeMapper;
    private readonly ContentReferenceMapper _contentReferenceMapper;
    private readonly PropertyDataMapper _propertyDataMapper;

    public ContentItemMapper(IContentTypeRepository contentTypeRepository, ContentTypeMapper contentTypeMapper, ContentReferenceMapper contentReferenceMapper, PropertyDataMapper propertyDataMapper)
    {
        _epiContentTypeRepository = contentTypeRepository ?? throw new ArgumentNullException(nameof(contentTypeRepository));
        _contentTypeMapper = contentTypeMapper ?? throw new ArgumentNullException(nameof(contentTypeMapper));
        _contentReferenceMapper = contentReferenceMapper ?? throw new ArgumentNullException(nameof(contentReferenceMapper));
        _propertyDataMapper = propertyDataMapper ?? throw new ArgumentNullException(nameof(propertyDataMapper));
    }

    public IContentItem MapToPublic(EPiServer.Core.IContent internalContent)
    {
        // Both casts may yield null for content that doesn't track changes or versions. The
        // initializer then falls back to Published status, a null publish window,
        // DateTimeOffset.MinValue and an empty editor name.
        var changeTrackable = internalContent as EPiServer.Core.IChangeTrackable;
        var versionable = internalContent as EPiServer.Core.IVersionable;
        _ = _contentReferenceMapper.MapToPublicContainer(internalContent);
        var contentType = _epiContentTypeRepository.Load(internalContent.ContentTypeID);

        // Version is the work ID as an invariant string only when it is positive, so a link with
        // work ID 0 yields an empty version. DelayPublishUntil is set only for Scheduled versions,
        // where it reuses the start publish time. Container and Owner are always left null here.
        var publicContent = new Content.Models.ContentItem(_contentTypeMapper.MapToPublic(contentType), ContentKey.FormatAsKey(internalContent.ContentGuid), internalContent.Locale())
        {
            Version =  internalContent.ContentLink.WorkID > 0 ? internalContent.ContentLink.WorkID.ToString(CultureInfo.InvariantCulture) : "",
            DisplayName = internalContent.Name,
            Published = versionable?.StartPublish?.ToTimeStamp(),
            Expired = versionable?.StopPublish?.ToTimeStamp(),
            Status = MapToPublic(versionable?.Status ?? EPiServer.Core.VersionStatus.Published),
            DelayPublishUntil = versionable?.Status == EPiServer.Core.VersionStatus.Scheduled ? versionable.StartPublish.ToTimeStamp() : null,
            LastModified = changeTrackable?.Saved.ToTimeStamp() ?? DateTimeOffset.MinValue,
            LastModifiedBy = changeTrackable?.ChangedBy ?? string.Empty,
            Container = null,
            Owner = null,
            RouteSegment = internalContent.RouteSegment()
        };

        // Properties
        foreach (var property in internalContent.Property.Where(p => !p.IsMetaData && !p.IsNull))
        {
            // The dictionary is keyed by property name, so a later property with the same name
            // overwrites an earlier one. The item's locale is passed on as the current language of
            // the converter context.
            publicContent.Properties[property.Name] = _propertyDataMapper.MapToPublic(property, publicContent.Locale);
        }

        return publicContent;
    }

    /// <summary>
    /// Matches on the invariant lower-case name of the public value, so Draft becomes CheckedOut
    /// and InReview matches "inreview". Any name not listed falls through to the enum cast from -1.
    /// </summary>
    public static EPiServer.Core.VersionStatus MapToInternal(VersionStatus publicStatus)
    {
        return publicStatus.ToString().ToLowerInvariant() switch
        {
            "draft" => EPiServer.Core.VersionStatus.CheckedOut,
            "ready" => EPiServer.Core.VersionStatus.AwaitingApproval,
            "published" => EPiServer.Core.VersionStatus.Published,
            "scheduled" => EPiServer.Core.VersionStatus.Scheduled,
            "rejected" => EPiServer.Core.VersionStatus.Rejected,
            "inreview" => EPiServer.Core.VersionStatus.InReview,
            "previous" => EPiServer.Core.VersionStatus.PreviouslyPublished,
            _ => (EPiServer.Core.VersionStatus)(-1)
        };
    }

    /// <summary>
    /// Maps directly on the platform enum value. Any status not listed returns the default value of
    /// the public enum.
    /// </summary>
    public static VersionStatus MapToPublic(EPiServer.Core.VersionStatus internalStatus)
    {
        return internalStatus switch
        {
            EPiServer.Core.VersionStatus.CheckedOut => VersionStatus.Draft,
            EPiServer.Core.VersionStatus.AwaitingApproval => VersionStatus.Ready,
            EPiServer.Core.VersionStatus.Published => VersionStatus.Published,
            EPiServer.Core.VersionStatus.Scheduled => VersionStatus.Scheduled,
            EPiServer.Core.VersionStatus.InReview => VersionStatus.InReview,
            EPiServer.Core.VersionStatus.Rejected => VersionStatus.Rejected,
            EPiServer.Core.VersionStatus.PreviouslyPublished => VersionStatus.PreviouslyPublished,
            _ => default,
        };
    }

    /// <summary>
    /// Recurses through block properties by sub-property name and builds dotted keys such as
    /// "Hero.Title" for the error path. A value that is not a block is mapped to public form in the
    /// content's locale and compared with PropertyComparer. Any difference throws
    /// InvalidModelException, which names the master language and points at "properties." plus the
    /// key.
    /// </summary>
    private void ValidateNonLanguageSpecificProperty(object? publicValue, EPiServer.Core.PropertyData internalProperty, string? masterLanguage, string propertyKey, IContentItem? publicContent)
    {
        if (internalProperty is IPropertyBlock internalPropertyBlock)
        {
            if (publicValue is IContentData publicPropertyBlock)
            {
                foreach (var subProperty in publicPropertyBlock.Properties)
                {
                    var internalSubProperty = internalPropertyBlock.Property[subProperty.Key];
                    // Sub-properties that the internal block doesn't know are ignored rather than
                    // rejected.
                    if (internalSubProperty != null)
                    {
                        // Language-specific leaves are skipped. Blocks are always entered, because
                        // they can hold non-localizable sub-properties even when the block itself
                        // is language specific.
                        if (!internalSubProperty.IsLanguageSpecific || internalSubProperty is IPropertyBlock)
                        {
                            ValidateNonLanguageSpecificProperty(subProperty.Value, internalSubProperty, masterLanguage, $"{propertyKey}.{internalSubProperty.Name}", publicContent);
                        }
                    }
                }
            }
        }
        else if (!PropertyComparer.IsEqual(publicValue, _propertyDataMapper.MapToPublic(internalProperty, publicContent.Locale)))
        {
            throw new InvalidModelException($"Non localizable property must be changed through locale '{masterLanguage}'.", $"properties.{propertyKey}") { Model = publicContent };
        }
    }

    /// <summary>
    /// Only SkipValidation has no default. InternalContent defaults to null, and AllowNewLocale and
    /// Patch default to false.
    /// </summary>
    public record struct MappingContext(
        bool SkipValidation,
        EPiServer.Core.IContent? InternalContent = null,
        bool AllowNewLocale = false,
        bool Patch = false);
}
