/*
 * Converts a content area to and from a public list of components, one ContentAreaItemConverter
 * call per item in list order. Internal areas come from a replaceable factory.
 */
using EPiServer.Core;
using EPiServer.SpecializedProperties;
using Dalnonix.Cms.Forms.Core.Content.Models;

namespace Dalnonix.Cms.Forms.Core.Content.ModelMapping.ContentProperties;

internal class ContentAreaConverter : PropertyConverter<PropertyContentArea, ContentArea, IList<IContentComponent>>
{
    private readonly ContentAreaItemConverter _contentAreaItemConverter;

    /// <summary>
    /// Creates a new empty area for each save. It defaults to new ContentArea() and can be swapped
    /// for another factory.
    /// </summary>
    internal Func<ContentArea> ContentAreaFactory { get; set; }

    public ContentAreaConverter(ContentAreaItemConverter contentAreaItemConverter)
    {
        _contentAreaItemConverter = contentAreaItemConverter;

        ContentAreaFactory = () => new ContentArea();
    }

    public override ContentArea GetInternalValue(PropertyContentArea propertyData, PropertyMappingContext context)
    {
        return propertyData.ContentArea;
    }

    public override void SetInternalValue(PropertyContentArea propertyData, ContentArea internalValue)
    {
        propertyData.ContentArea = internalValue;
    }

    public override ContentArea ToInternal(IList<IContentComponent> publicValue, PropertyMappingContext context)
    {
        var contentArea = ContentAreaFactory();
        // Each item gets an indexed key, e.g. "MainArea[0]", so errors point to the item that
        // failed.
        for (var i = 0; i < publicValue.Count; i++)
        {
            contentArea.Items.Add(_contentAreaItemConverter.ToInternal(publicValue[i], context with { Key = $"{context.Key}[{i}]" }));
        }

        return contentArea;
    }

    public override IList<IContentComponent> ToPublic(ContentArea contentArea, PropertyMappingContext mappingContext)
    {
        var list = new List<IContentComponent>();
        // Items keep their order. The mapping context is passed on unchanged, with no index added.
        list.AddRange(contentArea.Items.Select(i => _contentAreaItemConverter.ToPublic(i, mappingContext)));
        return list;
    }
}
