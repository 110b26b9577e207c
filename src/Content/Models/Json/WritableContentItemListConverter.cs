/*
 * Reads and writes paged lists of concrete content items. The static reader walks a wrapper object
 * with optional contentTypes, Items, PageIndex, PageSize and TotalItemCount members, matched in
 * any case. It hands each item object to ContentItemConverter.ReadContentItem together with a
 * lookup built from the types read so far.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Dalnonix.Cms.Forms.Core.Content.Models.Json;

internal class WritableContentItemListConverter(ContentItemConverter contentItemConverter, JsonConverter<IPagedEnumerable<ContentItem>> pagedEnumerableConverter) : JsonConverter<IPagedEnumerable<ContentItem>>
{
    private readonly ContentItemConverter _contentItemConverter = contentItemConverter;
    private readonly JsonConverter<IPagedEnumerable<ContentItem>> _pagedEnumerableConverter = pagedEnumerableConverter;

    public override void Write(Utf8JsonWriter writer, IPagedEnumerable<ContentItem> value, JsonSerializerOptions options)
    {
        _pagedEnumerableConverter.Write(writer, value, options);
    }

    public override IPagedEnumerable<ContentItem> Read(ref Utf8JsonReader reader, System.Type typeToConvert, JsonSerializerOptions options)
    {
        return ReadContentTypesAndItemList(ref reader, _contentItemConverter, options);
    }

    /// <summary>
    /// Missing members default to page 0, size 100, total -1 and an empty item list. contentTypes
    /// must precede Items, because the lookup is fixed when the Items array starts, and types
    /// listed after it never reach those items.
    /// </summary>
    internal static IPagedEnumerable<ContentItem> ReadContentTypesAndItemList(ref Utf8JsonReader reader, ContentItemConverter contentItemConverter, JsonSerializerOptions options)
    {
        // Read the root object
        List<ContentItem>? contentItems = default;
        var pageIndex = 0;
        var pageSize = PagedEnumerable.DefaultPageSize;
        var totalItemCount = PagedEnumerable.UnknownTotalItemCount;

        List<ContentType>? contentTypes = default;
        string? currentProperty = null;
        while (reader.Read() && reader.TokenType != JsonTokenType.EndObject)
        {
            switch (reader.TokenType)
            {
                case JsonTokenType.PropertyName:
                    currentProperty = reader.GetString();
                    break;

                case JsonTokenType.StartArray:
                    if ("contentTypes".Equals(currentProperty, StringComparison.OrdinalIgnoreCase))
                    {
                        // Found the contentTypes array
                        contentTypes = JsonSerializer.Deserialize<List<ContentType>>(ref reader, options);
                    }
                    else if ("Items".Equals(currentProperty, StringComparison.OrdinalIgnoreCase))
                    {
                        // Found the items array
                        contentItems = [];
                        // Keys are compared ignoring case, and two types whose keys differ only by
                        // case make ToDictionary throw.
                        Dictionary<string, IContentType>? localTypes = contentTypes?.ToDictionary(c => c.Key, c => (IContentType)c, StringComparer.OrdinalIgnoreCase);
                        localTypes ??= new Dictionary<string, IContentType>();
                        // Each Read lands on an item's start object, and ReadContentItem consumes
                        // it through its end object, so the next Read reaches the following item
                        // or the array end.
                        while (reader.Read() && reader.TokenType != JsonTokenType.EndArray)
                        {
                            contentItems.Add(contentItemConverter.ReadContentItem(ref reader, localTypes, options));
                        }
                    }
                    else
                    {
                        // Skip other arrays
                        reader.Skip();
                    }
                    break;

                case JsonTokenType.StartObject:
                    // Skip other objects, so the EndObject that stops the loop is the wrapper's own
                    reader.Skip();
                    break;
                // GetInt32 throws for a number with a fraction or outside the Int32 range; other
                // numeric members are left unread.
                case JsonTokenType.Number:
                    if ("PageIndex".Equals(currentProperty, StringComparison.OrdinalIgnoreCase))
                    {
                        pageIndex = reader.GetInt32();
                    }
                    else if ("PageSize".Equals(currentProperty, StringComparison.OrdinalIgnoreCase))
                    {
                        pageSize = reader.GetInt32();
                    }
                    else if ("TotalItemCount".Equals(currentProperty, StringComparison.OrdinalIgnoreCase))
                    {
                        totalItemCount = reader.GetInt32();
                    }
                    break;
            }
        }
        return PagedEnumerable.Create(contentItems ?? Enumerable.Empty<ContentItem>(), pageIndex, pageSize, totalItemCount);
    }
}
