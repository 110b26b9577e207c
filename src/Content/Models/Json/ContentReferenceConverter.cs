/*
 * Two alternative converters for ContentReference. One reads and writes it as an ordinary JSON
 * object through the default serializer. The other uses a single string that
 * ContentReference.TryParse must accept.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Dalnonix.Cms.Forms.Core.Content.Models.Json;

internal class ContentReferenceObjectConverter : JsonConverter<ContentReference>
{

    /// <summary>
    /// A copy of the first options seen, without the converter that claims ContentReference, so
    /// serializing through it uses default object handling instead of re-entering this converter.
    /// It is built once, so later calls with different options still get this first copy.
    /// </summary>
    private JsonSerializerOptions? _optionsWithoutContentReferenceConverter;

    public override ContentReference Read(ref Utf8JsonReader reader, System.Type typeToConvert, JsonSerializerOptions options)
    {
        try
        {
            return JsonSerializer.Deserialize<ContentReference>(ref reader, GetOptions(options));
        }
        catch (JsonException ex)
        {
            // The rethrown exception carries only the message of the original.
            throw new JsonException(ex.Message);
        }
    }

    public override void Write(Utf8JsonWriter writer, ContentReference value, JsonSerializerOptions options)
    {
        JsonSerializer.Serialize(writer, value, GetOptions(options));
    }

    private JsonSerializerOptions GetOptions(JsonSerializerOptions options)
    {
        if (_optionsWithoutContentReferenceConverter is null)
        {
            _optionsWithoutContentReferenceConverter = new JsonSerializerOptions(options);
            var contentReferenceJsonConverter = _optionsWithoutContentReferenceConverter.Converters.FirstOrDefault(x => x.CanConvert(typeof(ContentReference)));
            if (contentReferenceJsonConverter is not null)
            {
                _optionsWithoutContentReferenceConverter.Converters.Remove(contentReferenceJsonConverter);
            }
        }

        return _optionsWithoutContentReferenceConverter;
    }
}

internal class ContentReferenceUriConverter : JsonConverter<ContentReference>
{
    public override ContentReference Read(ref Utf8JsonReader reader, System.Type typeToConvert, JsonSerializerOptions options)
    {
        // A JSON null reads as null.
        if (reader.TokenType == JsonTokenType.Null)
        {
            return null;
        }

        if (reader.TokenType == JsonTokenType.String)
        {
            var stringValue = reader.GetString();

            // A string that TryParse rejects throws JsonException; any token other than a string
            // or null does too.
            return stringValue is not null
                ? ContentReference.TryParse(stringValue, out var value)
                ? value
                : throw new JsonException("The JSON value could not be converted to a ContentReference.")
                : null;
        }

        throw new JsonException("The JSON value could not be converted to a ContentReference.");
    }

    public override void Write(Utf8JsonWriter writer, ContentReference value, JsonSerializerOptions options)
    {
        // Reading this value back depends on TryParse accepting the text that ToString produces.
        writer.WriteStringValue(value.ToString());
    }
}
