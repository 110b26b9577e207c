/*
 * Converts URL properties between EPiServer.Url and System.Uri, sending each direction through
 * ContentLinkMapper so that content links are rewritten; a URL it cannot map is wrapped or
 * unwrapped as is.
 */
using EPiServer.SpecializedProperties;

using Url = EPiServer.Url;

namespace Dalnonix.Cms.Forms.Core.Content.ModelMapping.ContentProperties;

internal class UrlConverter : PropertyConverter<PropertyUrl, Url, Uri>
{
    public override Url GetInternalValue(PropertyUrl propertyData, PropertyMappingContext context)
    {
        return propertyData.Url;
    }

    public override void SetInternalValue(PropertyUrl propertyData, Url internalValue)
    {
        propertyData.Url = internalValue;
    }

    public override Url ToInternal(Uri publicValue, PropertyMappingContext mappingContext)
    {
        if (ContentLinkMapper.TryMapToInternal(publicValue.ToString(), out var internalUrl))
        {
            return new Url(internalUrl);
        }

        return new Url(publicValue);
    }

    public override Uri ToPublic(Url internalValue, PropertyMappingContext mappingContext)
    {
        // A property with no URL set maps to no URL.
        if (internalValue is null)
        {
            return null!;
        }

        if (ContentLinkMapper.TryMapToPublic(internalValue.ToString(), out var publicUrl))
        {
            // RelativeOrAbsolute lets a mapped relative result such as "/about" become a Uri
            // instead of failing.
            return new Uri(publicUrl, UriKind.RelativeOrAbsolute);
        }

        return internalValue.Uri;
    }
}
