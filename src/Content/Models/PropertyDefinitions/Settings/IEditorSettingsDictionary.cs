/*
 * Stores editor settings as JSON text keyed by name, with keys compared ignoring case. Writers
 * wrap a value in a one-property record, serialize it with shared web-default options and store it
 * under the camel-cased name, by default the settings type's name. Readers look up that name and
 * deserialize the wrapper back. The read-only wrapper shares storage with its source, while
 * AsWritable makes a copy.
 */
using System.Collections.ObjectModel;
using System.Text.Json;
using System.Text.Json.Serialization;

using Dalnonix.Cms.Forms.Core.Content.Models.Json;

namespace Dalnonix.Cms.Forms.Core.Content.Models.PropertyDefinitions.Settings;
[JsonConverter(typeof(ReadOnlyEditorSettingsDictionaryConverter))]
internal interface IEditorSettingsDictionary : IReadOnlyDictionary<string, string>
{
    TSetting Get<TSetting>(string? name = null) where TSetting : class;

    /// <summary>
    /// Copies every entry into a new case-insensitive dictionary, so edits to the copy never reach
    /// the source.
    /// </summary>
    EditorSettingsDictionary AsWritable() => new(this);
}

[JsonConverter(typeof(EditorSettingsDictionaryConverter))]
internal class EditorSettingsDictionary : Dictionary<string, string>, IEditorSettingsDictionary
{
    /// <summary>
    /// Web defaults camel-case property names, so a stored value looks like {"value":...}, and they
    /// match property names ignoring case on read.
    /// </summary>
    private static readonly JsonSerializerOptions JsonSerializerOptions = new(JsonSerializerDefaults.Web);

    /// <summary>
    /// Initializes a new instance of the <see cref="EditorSettingsDictionary"/> class.
    /// </summary>
    public EditorSettingsDictionary() : base(StringComparer.OrdinalIgnoreCase) { }

    /// <summary>
    /// Initializes a new instance of the <see cref="EditorSettingsDictionary"/> class by copying values of a <see cref="IEditorSettingsDictionary"/> instance.
    /// </summary>
    /// <param name="source">An instance of <see cref="EditorSettingsDictionary"/> to copy values from.</param>
    public EditorSettingsDictionary(IEditorSettingsDictionary source) : base(source, StringComparer.OrdinalIgnoreCase) { }

    /// <inheritdoc />
    public TSetting Get<TSetting>(string? name = null) where TSetting : class
    {
        // The lookup ignores case, so the raw type name, say TextSettings, finds the entry stored
        // as textSettings. A missing key throws KeyNotFoundException.
        var json = this[name ?? typeof(TSetting).Name];
        return JsonSerializer.Deserialize<SettingsValue<TSetting>>(json, JsonSerializerOptions).Value;
    }

    /// <summary>
    /// Add a new settings of type <typeparamref name="TSetting"/>.
    /// </summary>
    /// <typeparam name="TSetting">The settings type</typeparam>
    /// <param name="setting">The settings value</param>
    public void Add<TSetting>(TSetting setting)
    {
        Add(typeof(TSetting).Name, setting);
    }

    /// <summary>
    /// Add a new settings of type <typeparamref name="TSetting"/>.
    /// </summary>
    /// <typeparam name="TSetting">The settings type</typeparam>
    /// <param name="name">The type key</param>
    /// <param name="setting">The settings value</param>
    public void Add<TSetting>(string name, TSetting setting)
    {
        // Camel-cases the key, e.g. TextSettings becomes textSettings. Lookups by the raw name
        // still match because the comparer ignores case.
        name = JsonSerializerOptions.PropertyNamingPolicy?.ConvertName(name) ?? name;
        var json = JsonSerializer.Serialize(new SettingsValue<TSetting>(setting), JsonSerializerOptions);
        // The dictionary's own Add is called through base, as a plain Add(name, json) would bind to
        // this generic overload; it throws ArgumentException when the key already exists in any case.
        base.Add(name, json);
    }

    /// <summary>
    /// Add or update settings of type <typeparamref name="TSetting"/>.
    /// </summary>
    /// <typeparam name="TSetting">The settings type</typeparam>
    /// <param name="setting">The settings value</param>
    public void Set<TSetting>(TSetting setting)
    {
        Set(typeof(TSetting).Name, setting);
    }

    /// <summary>
    /// Add or update settings of type <typeparamref name="TSetting"/>.
    /// </summary>
    /// <typeparam name="TSetting">The settings type</typeparam>
    /// <param name="name">The type key</param>
    /// <param name="setting">The settings value</param>
    public void Set<TSetting>(string name, TSetting setting)
    {
        name = JsonSerializerOptions.PropertyNamingPolicy?.ConvertName(name) ?? name;
        var json = JsonSerializer.Serialize(new SettingsValue<TSetting>(setting), JsonSerializerOptions);
        // The indexer replaces an existing entry, so unlike Add this never throws for a repeated
        // name.
        this[name] = json;
    }

    /// <summary>
    /// Remove the settings of type <typeparamref name="TSetting"/>.
    /// </summary>
    /// <typeparam name="TSetting">The settings type</typeparam>
    public void Remove<TSetting>() where TSetting : class
    {
        // Uses the raw type name, and the case-insensitive comparer still matches the camel-cased
        // key written by Add or Set.
        Remove(typeof(TSetting).Name);
    }



    /// <summary>
    /// Initializes a read-only wrapper around the current dicttionary.
    /// </summary>
    /// <returns>An instance of <see cref="IEditorSettingsDictionary"/></returns>
    public IEditorSettingsDictionary AsReadOnly() => new ReadOnlyEditorSettingsDictionary(this);

    /// <summary>
    /// Wraps the source rather than copying it, so later writes to the source show through and
    /// lookups use its case-insensitive comparer.
    /// </summary>
    private sealed class ReadOnlyEditorSettingsDictionary(EditorSettingsDictionary source) : ReadOnlyDictionary<string, string>(source), IEditorSettingsDictionary
    {

        /// <inheritdoc />
        public TSetting Get<TSetting>(string? name = null) where TSetting : class
        {
            var json = this[name ?? typeof(TSetting).Name];
            return JsonSerializer.Deserialize<SettingsValue<TSetting>>(json, JsonSerializerOptions).Value;
        }
    }

    /// <summary>
    /// Wrapping lets any type, including strings and numbers, be stored as a JSON object with a
    /// single value property.
    /// </summary>
    private record struct SettingsValue<TSetting>(TSetting Value);
}
