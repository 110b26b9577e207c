/*
 * Supplies list converters for paged enumerables of content items, choosing the variant from the
 * item type. Both variants share the one ContentItemConverter for reading and hand writing to a
 * converter produced by PagedEnumerableConverterFactory.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Dalnonix.Cms.Forms.Core.Content.Models.Json;

internal class ContentItemListConverterFactory(ContentItemConverter contentItemConverter) : JsonConverterFactory
{
    private readonly ContentItemConverter _contentItemConverter = contentItemConverter;

    public override bool CanConvert(System.Type typeToConvert)
    {
        return typeof(IPagedEnumerable<ContentItem>).IsAssignableFrom(typeToConvert) || typeof(IPagedEnumerable<IContentItem>).IsAssignableFrom(typeToConvert);
    }

    public override JsonConverter CreateConverter(System.Type typeToConvert, JsonSerializerOptions options)
    {
        var pagedEnumerableConverterFactory = new PagedEnumerableConverterFactory();
        // Only IContentItem as the first generic argument gets the interface-typed converter;
        // ContentItem and anything else get the writable one.
        if (typeToConvert.GetGenericArguments()[0] == typeof(IContentItem))
        {
            return new ContentItemListConverter(_contentItemConverter, (JsonConverter<IPagedEnumerable<IContentItem>>)pagedEnumerableConverterFactory.CreateConverter(typeof(IPagedEnumerable<IContentItem>), options));
        }
        else
        {
            return new WritableContentItemListConverter(_contentItemConverter, (JsonConverter<IPagedEnumerable<ContentItem>>)pagedEnumerableConverterFactory.CreateConverter(typeof(IPagedEnumerable<ContentItem>), options));
        }
    }
}
