/*
 * Writes concrete content data through the read-only converter's shared routine, so both produce
 * the same JSON. Reading throws NotSupportedException.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Dalnonix.Cms.Forms.Core.Content.Models.Json;

internal class WritableContentDataConverter : JsonConverter<ContentData>
{
    public override void Write(Utf8JsonWriter writer, ContentData value, JsonSerializerOptions options)
    {
        ReadOnlyContentDataConverter.WriteCore(writer, value, options);
    }

    public override ContentItem Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
        throw new NotSupportedException();
    }
}
