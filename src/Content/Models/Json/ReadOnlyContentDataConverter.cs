/*
 * Writes any content data object as a flat JSON object, one property per entry of its Properties,
 * and the same helper serves the writable converter. Reading is not supported.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Dalnonix.Cms.Forms.Core.Content.Models.Json;

internal class ReadOnlyContentDataConverter : JsonConverter<IContentData>
{
    public override bool CanConvert(Type typeToConvert)
    {
        return typeToConvert.IsAssignableTo(typeof(IContentData));
    }

    public override void Write(Utf8JsonWriter writer, IContentData? value, JsonSerializerOptions options)
    {
        WriteCore(writer, value, options);
    }

    public override IContentItem Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
        throw new NotSupportedException();
    }

    internal static void WriteCore(Utf8JsonWriter writer, IContentData? value, JsonSerializerOptions options)
    {
        writer.WriteStartObject();
        foreach (var (propertyName, propertyValue) in value.Properties)
        {
            writer.WritePropertyName(propertyName);
            if (propertyValue == null)
            {
                writer.WriteNullValue();
            }
            else
            {
                // Serializing by the runtime type rather than object writes all members of a
                // derived value and lets the options' converters for that type apply.
                JsonSerializer.Serialize(writer, propertyValue, propertyValue.GetType(), options);
            }
        }
        writer.WriteEndObject();
    }
}
