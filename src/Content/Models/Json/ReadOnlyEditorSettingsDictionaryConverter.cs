/*
 * Converts editor settings between a JSON object of named values and EditorSettingsDictionary. The
 * read-only converter wraps the writable one and converts with AsReadOnly after reading and
 * AsWritable before writing.
 */
using Dalnonix.Cms.Forms.Core.Content.Models.PropertyDefinitions.Settings;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Dalnonix.Cms.Forms.Core.Content.Models.Json;

internal class ReadOnlyEditorSettingsDictionaryConverter : JsonConverter<IEditorSettingsDictionary>
{
    private readonly EditorSettingsDictionaryConverter _converter = new();
    public override IEditorSettingsDictionary? Read(ref Utf8JsonReader reader, System.Type typeToConvert, JsonSerializerOptions options)
    {
        return _converter.Read(ref reader, typeof(EditorSettingsDictionary), options)?.AsReadOnly();
    }

    public override void Write(Utf8JsonWriter writer, IEditorSettingsDictionary value, JsonSerializerOptions options)
    {
        _converter.Write(writer, value.AsWritable(), options);
    }
}

internal class EditorSettingsDictionaryConverter : JsonConverter<EditorSettingsDictionary>
{
    public override void Write(Utf8JsonWriter writer, EditorSettingsDictionary value, JsonSerializerOptions options)
    {
        writer.WriteStartObject();

        foreach (var entry in value)
        {
            // The naming policy applies only when writing, while Read keeps keys exactly as they
            // appear in the JSON.
            var propertyName = options.PropertyNamingPolicy?.ConvertName(entry.Key) ?? entry.Key;
            writer.WritePropertyName(propertyName);

            // Deserialize the JSON string into a JsonElement
            JsonElement valueElement = JsonSerializer.Deserialize<JsonElement>(entry.Value, options);

            // Write the "value" property directly as a raw object
            valueElement.GetProperty("value").WriteTo(writer);
        }
        writer.WriteEndObject();
    }

    public override EditorSettingsDictionary? Read(ref Utf8JsonReader reader, System.Type typeToConvert, JsonSerializerOptions options)
    {
        // A JSON null yields a null dictionary; otherwise each member's raw element is passed to
        // Set under its JSON name.
        if (JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(ref reader, options) is Dictionary<string, JsonElement> dictionary)
        {
            EditorSettingsDictionary result = [];
            foreach (var entry in dictionary)
            {
                result.Set(entry.Key, entry.Value);
            }
            return result;
        }
        return null;
    }
}
