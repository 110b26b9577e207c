/*
 * Converts paged lists typed by IContentItem. Writing goes to the paged-enumerable converter
 * passed in. Reading reuses the writable converter's static reader, which handles embedded content
 * types, then rewraps the result under the interface type.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Dalnonix.Cms.Forms.Core.Content.Models.Json;

internal class ContentItemListConverter(ContentItemConverter contentItemConverter, JsonConverter<IPagedEnumerable<IContentItem>> pagedEnumerableConverter) : JsonConverter<IPagedEnumerable<IContentItem>>
{
    private readonly ContentItemConverter _contentItemConverter = contentItemConverter;
    private readonly JsonConverter<IPagedEnumerable<IContentItem>> _pagedEnumerableConverter = pagedEnumerableConverter;

    public override void Write(Utf8JsonWriter writer, IPagedEnumerable<IContentItem> value, JsonSerializerOptions options)
    {
        _pagedEnumerableConverter.Write(writer, value, options);
    }

    public override IPagedEnumerable<IContentItem> Read(ref Utf8JsonReader reader, System.Type typeToConvert, JsonSerializerOptions options)
    {
        var list = WritableContentItemListConverter.ReadContentTypesAndItemList(ref reader, _contentItemConverter, options);
        // Paging values are copied from the list read, so a TotalItemCount of -1 still marks a
        // count that was absent from the JSON.
        return PagedEnumerable.Create(list, list.PageIndex, list.PageSize, list.TotalItemCount);
    }
}
