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
        if (ContentLinkMapper.TryMapToInternal(publicValue.ToString(), out var str))
        {
            return new Url(str);
        }

        return new Url(publicValue);
    }

    public override Uri ToPublic(Url internalProperty, PropertyMappingContext mappingContext)
    {
        // A property with no URL set maps to no URL.
        if (internalProperty is null)
        {
            return null!;
        }

        if (ContentLinkMapper.TryMapToPublic(internalProperty.ToString(), out var str))
        {
            // RelativeOrAbsolute lets a mapped relative result such as "/about" become a Uri
            // instead of failing.
            return new Uri(str, UriKind.RelativeOrAbsolute);
        }

        return internalProperty.Uri;
    }
}
