/*
 * Reads JSON null as an empty string. When writing, the options' ignore condition decides whether
 * a null or empty string is written as an empty string or left out entirely.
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
        if (value is null)
        {
            if (options.DefaultIgnoreCondition is JsonIgnoreCondition.Never)
            {
                writer.WriteStringValue("");
            }

            return;
        }

        // An empty string is still written unless the ignore condition is Always or
        // WhenWritingDefault.
        if (value.Length == 0)
        {
            var ignoreCondition = options.DefaultIgnoreCondition;

            if (ignoreCondition is not JsonIgnoreCondition.Always
                && ignoreCondition is not JsonIgnoreCondition.WhenWritingDefault)
            {
                writer.WriteStringValue("");
            }

            return;
        }

        writer.WriteStringValue(value);
    }

    public override string Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        => reader.TokenType switch
        {
            JsonTokenType.String => reader.GetString() ?? "",
            JsonTokenType.Null => "",
            _ => throw new JsonException("The JSON value could not be converted to a string."),
        };
}
