/*
 * Reader helpers that turn the current token into a double or a Uri, throwing a JsonException that
 * carries the property name when the value cannot be used.
 */
using System.Text.Json;

namespace Dalnonix.Cms.Forms.Core.Content.Models.Json;

internal static class Utf8JsonReaderExtensions
{
    public static double GetAndValidateDouble(this ref Utf8JsonReader reader, string currentProperty)
    {
        var value = reader.GetDouble();
        if (double.IsInfinity(value))
        {
            throw new JsonException("value is out of range for a float value.", currentProperty, null, null);
        }

        return value;
    }

    public static Uri? GetAndValidateUrl(this ref Utf8JsonReader reader, string currentProperty)
    {
        var stringValue = reader.GetString();

        // A JSON null or an empty string gives null instead of a Uri.
        if (string.IsNullOrEmpty(stringValue))
        {
            return null;
        }

        // RelativeOrAbsolute accepts relative paths such as /forms/contact as well as absolute
        // URLs.
        if (!Uri.TryCreate(stringValue, UriKind.RelativeOrAbsolute, out var value))
        {
            throw new JsonException("value is not a valid URI.", currentProperty, null, null);
        }

        return value;
    }
}
