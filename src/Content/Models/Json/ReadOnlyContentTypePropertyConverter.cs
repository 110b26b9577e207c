/*
 * Converts content type property definitions, whose concrete class depends on their type data.
 * ContentTypePropertyConverter reads each object twice. It first scans a copy of the reader for
 * type, content type, format and list item information. It then maps that to a class through
 * ContentTypePropertyFactory and deserializes the full object as that class. Writing passes the
 * runtime type, so members of the concrete class are written too.
 */
using Dalnonix.Cms.Forms.Core.Content.Models.PropertyDefinitions;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Dalnonix.Cms.Forms.Core.Content.Models.Json;

internal class ReadOnlyContentTypePropertyConverter : JsonConverter<IContentTypeProperty>
{

    public override IContentTypeProperty? Read(ref Utf8JsonReader reader, System.Type typeToConvert, JsonSerializerOptions options)
    {
        // Deserializes as the ContentTypeProperty class and returns null when that yields nothing.
        if (JsonSerializer.Deserialize<ContentTypeProperty>(ref reader, options) is ContentTypeProperty property)
        {
            return property;
        }
        return null;
    }

    public override void Write(Utf8JsonWriter writer, IContentTypeProperty value, JsonSerializerOptions options)
    {
        JsonSerializer.Serialize(writer, value, value.GetType(), options);
    }
}

internal class ContentTypePropertyConverter : JsonConverter<ContentTypeProperty>
{
    public override void Write(Utf8JsonWriter writer, ContentTypeProperty value, JsonSerializerOptions options)
    {
        JsonSerializer.Serialize(writer, value, value.GetType(), options);
    }

    public override ContentTypeProperty? Read(ref Utf8JsonReader reader, System.Type typeToConvert, JsonSerializerOptions options)
    {
        if (reader.TokenType == JsonTokenType.Null)
        {
            return null;
        }
        // The reader is passed by value, so the scan leaves this reader on the start object and
        // the whole object is still available below.
        var propertyTypeInfo = ReadPropertyTypeInfo(reader, options);
        var propertyType = ContentTypePropertyFactory.GetPropertyType(propertyTypeInfo);
        // The default CanConvert of a JsonConverter<T> matches only T itself, so deserializing as
        // a derived class does not come back into this converter.
        return (ContentTypeProperty?)JsonSerializer.Deserialize(ref reader, propertyType, options);
    }

    /// <summary>
    /// Only top-level members are examined, and any unknown member's value is skipped whole.
    /// Example: {"type":…,"items":{"type":…,"format":"f"}} sets ItemType and ItemFormat "f", and
    /// because contentType is missing in items, ItemContentType is empty.
    /// </summary>
    private static PropertyTypeInfo ReadPropertyTypeInfo(Utf8JsonReader reader, JsonSerializerOptions options)
    {
        if (reader.TokenType != JsonTokenType.StartObject)
        {
            throw new JsonException($"Unexpected JSON token '{reader.TokenType}'.");
        }

        var typeInfo = new PropertyTypeInfo();
        while (reader.Read())
        {
            if (reader.TokenType == JsonTokenType.EndObject)
            {
                break;
            }

            if (reader.TokenType != JsonTokenType.PropertyName)
            {
                continue;
            }

            switch (reader.GetString()?.ToLowerInvariant())
            {
                case "type":

                    // Deserialize called on a property name first advances to its value and leaves
                    // the reader on that value's last token.
                    typeInfo = typeInfo with { Type = JsonSerializer.Deserialize<PropertyDataType>(ref reader, options) };
                    break;
                case "contenttype":
                    // This moves from the name to its value; a value that isn't a string or null
                    // makes GetString throw.
                    reader.Read();
                    typeInfo = typeInfo with { ContentType = reader.GetString() ?? "" };
                    break;
                case "format":
                    reader.Read();
                    typeInfo = typeInfo with { Format = reader.GetString() ?? "" };
                    break;
                case "items":
                    // A null items value is rejected with JsonException.
                    if (JsonSerializer.Deserialize<GenericListItem>(ref reader, options) is GenericListItem item)
                    {
                        typeInfo = typeInfo with
                        {
                            ItemType = item.Type,
                            ItemFormat = item.Format ?? "",
                            ItemContentType = item.ContentType ?? ""
                        };
                    }
                    else
                    {
                        throw new JsonException();
                    }
                    break;
                default:
                    reader.TrySkip();
                    break;
            }
        }
        return typeInfo;
    }

}
