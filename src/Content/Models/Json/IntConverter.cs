/*
 * Reads JSON numbers into an int by parsing them as 64-bit values first and rejecting anything
 * outside the int range, and writes ints as plain JSON numbers.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Dalnonix.Cms.Forms.Core.Content.Models.Json;

internal class IntConverter : JsonConverter<int>
{
    public override void Write(Utf8JsonWriter writer, int value, JsonSerializerOptions options)
        => writer.WriteNumberValue(value);

    public override int Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
        const long MaxValue = int.MaxValue;
        const long MinValue = int.MinValue;

        // A JSON null becomes 0, and a fractional number such as 1.5 fails TryGetInt64 and reaches
        // the throw.
        var number = reader.TokenType switch
        {
            JsonTokenType.Number when reader.TryGetInt64(out var i64) => i64,
            JsonTokenType.Null => 0,
            _ => throw new JsonException("The JSON value could not be converted to an integer."),
        };

        if (number is > MaxValue or < MinValue)
        {
            throw new JsonException("The JSON value was out of range for an integer.");
        }

        return (int)number;
    }
}
