/*
 * Lets the serializer use a JsonConverter<ContentItem> for the concrete ContentItem type by
 * passing both reading and writing to a shared ContentItemConverter. The result of a read is cast
 * to ContentItem, so a null result stays null.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Dalnonix.Cms.Forms.Core.Content.Models.Json;

internal class WritableContentItemConverter : JsonConverter<ContentItem>
{
    private readonly ContentItemConverter _contentItemConverter;

    public WritableContentItemConverter(ContentItemConverter contentItemConverter)
    {
        _contentItemConverter = contentItemConverter;
    }

    public override ContentItem? Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
        return (ContentItem?)_contentItemConverter.Read(ref reader, typeToConvert, options);
    }

    public override void Write(Utf8JsonWriter writer, ContentItem value, JsonSerializerOptions options)
    {
        _contentItemConverter.Write(writer, value, options);
    }
}
