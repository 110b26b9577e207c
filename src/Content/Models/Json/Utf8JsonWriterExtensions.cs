/*
 * Writer helpers that emit a property only when it has content, so empty or null strings and
 * missing dates are left out entirely.
 */
using System.Text.Json;

namespace Dalnonix.Cms.Forms.Core.Content.Models.Json;

internal static partial class Utf8JsonWriterExtensions
{
    public static void WriteStringValueIfNotNullOrEmpty(this Utf8JsonWriter utf8JsonWriter, string key, string value)
    {
        if (string.IsNullOrEmpty(value))
        {
            return;
        }

        utf8JsonWriter.WritePrimitivePropertyIfNotNull(key, value);
    }

    public static void WriteDatePropertyIfNotNull(this Utf8JsonWriter utf8JsonWriter, string key, DateTimeOffset? value, JsonSerializerOptions options)
    {
        if (value.HasValue)
        {
            utf8JsonWriter.WritePropertyName(key);
            // The date goes through JsonSerializer, so any DateTimeOffset converter in the options
            // controls its format.
            JsonSerializer.Serialize(utf8JsonWriter, value, options);
        }
    }

    public static void WritePrimitivePropertyIfNotNull(this Utf8JsonWriter utf8JsonWriter, string key, string? value)
    {
        if (value is not null)
        {
            utf8JsonWriter.WriteString(key, value);
        }
    }
}
