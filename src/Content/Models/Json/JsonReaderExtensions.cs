/*
 * Helpers for converters that walk a Utf8JsonReader by hand. One consumes a property name and
 * steps onto its value, and the other reads a whole JSON array into a list through a per-item
 * converter, ending on the array's closing token.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Dalnonix.Cms.Forms.Core.Content.Models.Json;

internal static class JsonReaderExtensions
{
    public static string GetPropertyName(this ref Utf8JsonReader reader)
    {
        if (reader.TokenType is not JsonTokenType.PropertyName)
        {
            throw new JsonException($"Unexpected token encountered: {reader.TokenType}");
        }

        var propertyName = reader.GetString();

        // Advancing here leaves the reader on the property's value, so callers can read it
        // directly after this returns.
        if (!reader.Read())
        {
            throw new JsonException("Unexpected end of data");
        }

        propertyName ??= string.Empty;
        return propertyName;
    }

    public static List<T> GetArray<T>(this ref Utf8JsonReader reader, JsonSerializerOptions options, JsonConverter<T>? valueConverter = null)
    {
        if (reader.TokenType is not JsonTokenType.StartArray)
        {
            throw new JsonException($"Expected start array token, but encountered: {reader.TokenType}.");
        }

        // Without an explicit converter, the converter that the options register for T is used.
        valueConverter ??= (JsonConverter<T>)options.GetConverter(typeof(T));

        var values = new List<T>();
        while (reader.Read())
        {
            if (reader.TokenType is JsonTokenType.EndArray)
            {
                break;
            }

            // Null elements are skipped when the default ignore condition ignores nulls; under
            // Never they throw.
            if (reader.TokenType is JsonTokenType.Null)
            {
                if (options.DefaultIgnoreCondition is JsonIgnoreCondition.Never)
                {
                    throw new JsonException($"Expected start array token, but encountered: {reader.TokenType}.");
                }

                continue;
            }

            var value = valueConverter.Read(ref reader, typeof(T), options);
            values.Add(value);
        }

        return values;
    }
}
