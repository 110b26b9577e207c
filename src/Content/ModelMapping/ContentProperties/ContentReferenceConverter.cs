/*
 * Maps content reference properties between the CMS's ContentReference and the public
 * ContentReference, with key translation done by ContentReferenceMapper. Public values that carry
 * a Locale or Version are rejected. An unknown key is an error unless the context's SkipValidation
 * is set, in which case a GUID key is kept as an UnresolvedContentReference and stored through the
 * property's GuidValue. ContentAreaItemConverter also calls Validate,
 * MapContentReferenceToInternal and MapContentReferenceToPublic for referenced content area items.
 */
using EPiServer.Core;
using Dalnonix.Cms.Forms.Core.Content.Models;

namespace Dalnonix.Cms.Forms.Core.Content.ModelMapping.ContentProperties;

internal class ContentReferenceConverter(ContentReferenceMapper contentReferenceMapper) : PropertyConverter<PropertyContentReference, EPiServer.Core.ContentReference, Forms.Core.Content.Models.ContentReference>
{
    private readonly ContentReferenceMapper _contentReferenceMapper = contentReferenceMapper;

    public override EPiServer.Core.ContentReference GetInternalValue(PropertyContentReference propertyData, PropertyMappingContext context)
    {
        return propertyData.ContentLink;
    }

    public override void SetInternalValue(PropertyContentReference propertyData, EPiServer.Core.ContentReference? internalValue)
    {
        // An unresolved reference carries only a GUID, so it goes into GuidValue and the previous
        // ContentLink is cleared, as a link takes precedence on read.
        if (internalValue is UnresolvedContentReference unresolved)
        {
            propertyData.ContentLink = null;
            propertyData.GuidValue = unresolved.ContentGuid;
            return;
        }

        propertyData.ContentLink = internalValue;
    }

    public override EPiServer.Core.ContentReference ToInternal(Forms.Core.Content.Models.ContentReference publicValue, PropertyMappingContext context)
    {
        Validate(publicValue, context);
        return MapContentReferenceToInternal(publicValue, context);
    }

    public Forms.Core.Content.Models.ContentReference Validate(Forms.Core.Content.Models.ContentReference publicValue, PropertyMappingContext context)
    {
        if (publicValue.HasLocale())
        {
            throw new InvalidModelException(
                "It is currently not supported to specify 'Locale' for 'ContentReference' properties.",
                context.Key);
        }
        if (publicValue.HasVersion())
        {
            throw new InvalidModelException(
                "It is currently not supported to specify 'Version' for 'ContentReference' properties.",
                context.Key);
        }
        // Returns the same instance, so callers can validate and map in a single expression.
        return publicValue;
    }

    public override Forms.Core.Content.Models.ContentReference ToPublic(EPiServer.Core.ContentReference internalValue, PropertyMappingContext mappingContext)
    {
        // GuidValue is read from the property being mapped, so a property that holds only a GUID
        // still produces a key.
        Guid? contentGuid = mappingContext.CurrentProperty is PropertyContentReference propertyContentReference
            ? propertyContentReference.GuidValue
            : null;
        return MapContentReferenceToPublic(internalValue, contentGuid);
    }

    internal Forms.Core.Content.Models.ContentReference MapContentReferenceToPublic(EPiServer.Core.ContentReference? contentLink, Guid? contentGuid)
    {
        // Order of preference is a resolvable link, then an explicit GUID, then the GUID inside an
        // unresolved reference, and otherwise Empty.
        if (!EPiServer.Core.ContentReference.IsNullOrEmpty(contentLink))
        {
            return _contentReferenceMapper.MapToPublic(contentLink);
        }
        if (contentGuid.HasValue)
        {
            return new(contentGuid.Value.FormatAsKey());
        }
        if (contentLink is UnresolvedContentReference unresolved)
        {
            return new(unresolved.ContentGuid.FormatAsKey());
        }
        return Forms.Core.Content.Models.ContentReference.Empty;
    }

    internal EPiServer.Core.ContentReference MapContentReferenceToInternal(Forms.Core.Content.Models.ContentReference contentReference, PropertyMappingContext context)
    {
        var result = _contentReferenceMapper.MapToInternal(contentReference.Key);
        // With validation on, an empty public reference and an unknown key both throw, each with
        // its own message. With SkipValidation, a key that parses as a GUID becomes an
        // UnresolvedContentReference, and any other key returns the mapper's empty result
        // unchanged.
        if (EPiServer.Core.ContentReference.IsNullOrEmpty(result))
        {
            if (!context.SkipValidation)
            {
                throw new InvalidModelException(contentReference.IsEmpty() ? "The content reference does not have a value." : $"Referenced content '{contentReference}' does not exist.", context.Key);
            }
            if (ContentKey.TryParseToGuid(contentReference.Key, out Guid guid)) // do not validate content reference
            {
                result = new UnresolvedContentReference(guid);
            }
        }

        return result;
    }
}
