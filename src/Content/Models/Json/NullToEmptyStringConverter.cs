/*
 * Reads JSON null as an empty string, and writes a null string as an empty string. Whether a
 * property is left out is decided by the serializer before this converter is called.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Dalnonix.Cms.Forms.Core.Content.Models.Json;

internal class NullToEmptyStringConverter : JsonConverter<string>
{
    /// <summary>
    /// With HandleNull set, the serializer passes null strings and JSON null tokens to this
    /// converter instead of handling them itself.
    /// </summary>
    public override bool HandleNull => true;
    public override void Write(Utf8JsonWriter writer, string value, JsonSerializerOptions options)
    {
        // A property name or list position is already written when this is called, so a value is
        // always written.
        writer.WriteStringValue(value ?? "");
    }

    public override string Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        => reader.TokenType switch
        {
            JsonTokenType.String => reader.GetString() ?? "",
            JsonTokenType.Null => "",
            _ => throw new JsonException("The JSON value could not be converted to a string."),
        };
}
