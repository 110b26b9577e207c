/*
 * Reads doubles from number tokens, treating JSON null as 0 and rejecting infinities, and writes
 * them as plain JSON numbers.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Dalnonix.Cms.Forms.Core.Content.Models.Json;

internal class DoubleConverter : JsonConverter<double>
{
    public override void Write(Utf8JsonWriter writer, double value, JsonSerializerOptions options)
    {
        writer.WriteNumberValue(value);
    }

    public override double Read(ref Utf8JsonReader reader, System.Type typeToConvert, JsonSerializerOptions options)
    {
        double doubleValue;
        switch (reader.TokenType)
        {
            case JsonTokenType.Number:
                // Numbers that can't be read as a double are rejected here, and infinite results
                // are rejected by the range check below.
                if (!reader.TryGetDouble(out doubleValue))
                    throw new JsonException("The JSON value could not be converted to a number.");
                break;
            case JsonTokenType.Null:
                // JSON null becomes 0, so after reading, a null and an explicit 0 can't be told
                // apart.
                doubleValue = 0;
                break;
            default:
                throw new JsonException("The JSON value could not be converted to a number.");
        }

        if (IsOutOfRange(doubleValue))
            throw new JsonException("The JSON value was out of range for a number.");
        return doubleValue;

        static bool IsOutOfRange(double doubleValue)
        {
            return double.IsNegativeInfinity(doubleValue) || double.IsPositiveInfinity(doubleValue);
        }
    }
}
