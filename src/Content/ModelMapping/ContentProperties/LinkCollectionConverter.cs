/*
 * Converts link collections item by item with LinkItemConverter, turning each public IContentData
 * into a link and back. On the way in, each item gets an indexed key such as 'links[2]', so an
 * error names the element at fault, and the first failure stops the whole conversion.
 */
using EPiServer.SpecializedProperties;
using Dalnonix.Cms.Forms.Core.Content.Models;

namespace Dalnonix.Cms.Forms.Core.Content.ModelMapping.ContentProperties;

internal class LinkCollectionConverter(LinkItemConverter linkItemConverter) : PropertyConverter<PropertyLinkCollection, LinkItemCollection, IList<IContentData>>
{
    private readonly LinkItemConverter _linkItemConverter = linkItemConverter;

    public override LinkItemCollection GetInternalValue(PropertyLinkCollection propertyData, PropertyMappingContext context)
    {
        return propertyData.Links;
    }

    public override void SetInternalValue(PropertyLinkCollection propertyData, LinkItemCollection internalValue)
    {
        propertyData.Links = internalValue;
    }

    public override LinkItemCollection ToInternal(IList<IContentData> links, PropertyMappingContext context)
    {
        var linkItemCollection = new LinkItemCollection();
        for (var i = 0; i < links.Count; i++)
        {
            linkItemCollection.Add(_linkItemConverter.ToInternal(links[i], context with { Key = $"{context.Key}[{i}]" }));
        }

        return linkItemCollection;
    }

    public override IList<IContentData> ToPublic(LinkItemCollection links, PropertyMappingContext mappingContext)
    {
        // Order is preserved, and the null-forgiving operator assumes the collection has no null
        // entries.
        return [.. links.Select(link => _linkItemConverter.ToPublic(link!, mappingContext))];
    }
}
