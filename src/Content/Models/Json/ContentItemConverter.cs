/*
 * Serializes content items to a flat JSON object and reads them back from two input shapes: a bare
 * item object, or a wrapper holding a contentTypes array and an item object. Read looks ahead at
 * the first property to choose the path. Both paths end in ReadContentItem. It collects the system
 * fields into a case-insensitive dictionary and remembers where the properties object starts. Only
 * after the whole object is read does it resolve the item's content type. It then reads the
 * properties a second time from the saved position with that type known, so their values can be
 * typed. An item whose type can't be resolved gets empty properties.
 */
using Dalnonix.Cms.Forms.Core.Content.Models.PropertyDefinitions;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Dalnonix.Cms.Forms.Core.Content.Models.Json;

internal class ContentItemConverter(IContentTypeResolver contentTypeResolver) : JsonConverter<IContentItem>
{

    /// <summary>
    /// Fallback for content type keys not supplied in the JSON itself; its tasks are waited on
    /// synchronously because the converter API is synchronous.
    /// </summary>
    private IContentTypeResolver _contentTypeResolver = contentTypeResolver;
    /// <summary>
    /// Lookup passed for bare items; nothing in this class adds to it, so every type then comes
    /// from the resolver.
    /// </summary>
    private readonly Dictionary<string, IContentType> _emptyContentTypes = [];

    /// <summary>
    /// Status and properties are written unconditionally, while delayPublishUntil is written only
    /// when it is not null; the other fields go through the conditional writer helpers.
    /// </summary>
    public override void Write(Utf8JsonWriter writer, IContentItem value, JsonSerializerOptions options)
    {
        writer.WriteStartObject();
        writer.WriteStringValueIfNotNullOrEmpty("key", value.Key);
        writer.WriteStringValueIfNotNullOrEmpty("locale", value.Locale);
        writer.WritePrimitivePropertyIfNotNull("version", value.Version);
        writer.WriteStringValueIfNotNullOrEmpty("contentType", value.ContentType);
        writer.WriteStringValueIfNotNullOrEmpty("displayName", value.DisplayName);
        writer.WriteDatePropertyIfNotNull("published", value.Published, options);
        writer.WriteDatePropertyIfNotNull("expired", value.Expired, options);
        writer.WritePropertyName("status");
        JsonSerializer.Serialize(writer, value.Status, options);
        if (value.DelayPublishUntil is not null)
        {
            writer.WritePropertyName("delayPublishUntil");
            JsonSerializer.Serialize(writer, value.DelayPublishUntil, options);
        }
        writer.WritePrimitivePropertyIfNotNull("lastModifiedBy", value.LastModifiedBy);
        writer.WritePrimitivePropertyIfNotNull("container", value.Container);
        writer.WritePrimitivePropertyIfNotNull("owner", value.Owner);
        writer.WritePrimitivePropertyIfNotNull("routeSegment", value.RouteSegment);
        writer.WriteDatePropertyIfNotNull("lastModified", value.LastModified, options);
        writer.WritePropertyName("properties");
        ContentDataPropertiesConverter.Write(writer, value.Properties, options);
        writer.WriteEndObject();
    }

    public override IContentItem Read(ref Utf8JsonReader reader, System.Type typeToConvert, JsonSerializerOptions options)
    {
        if (IncludesContentTypes(reader))
        {
            return ReadContentTypesAndItem(ref reader, options);
        }
        return ReadContentItem(ref reader, _emptyContentTypes, options);
    }

    /// <summary>
    /// The reader is taken by value, so this Read advances only a copy and the caller's reader
    /// still sits on the start object. It is true only when the very first property is
    /// contentTypes, in any case; a wrapper listing item before contentTypes is read as a bare
    /// item.
    /// </summary>
    private static bool IncludesContentTypes(Utf8JsonReader reader) =>
        reader.Read() &&
        reader.TokenType == JsonTokenType.PropertyName &&
        "contentTypes".Equals(reader.GetString(), StringComparison.OrdinalIgnoreCase);

    /// <summary>
    /// Reads up to the wrapper's own EndObject. contentTypes must come before item, because the
    /// lookup is built from whatever types have been read when the item object starts. If no item
    /// object appears, the returned value is null.
    /// </summary>
    internal ContentItem ReadContentTypesAndItem(ref Utf8JsonReader reader, JsonSerializerOptions options)
    {
        // Read the root object
        ContentItem? contentItem = default;
        List<ContentType>? contentTypes = default;
        string? currentProperty = null;

        while (reader.Read() && reader.TokenType != JsonTokenType.EndObject)
        {
            switch (reader.TokenType)
            {
                case JsonTokenType.PropertyName:
                    currentProperty = reader.GetString();
                    break;

                case JsonTokenType.StartArray:
                    if ("contentTypes".Equals(currentProperty, StringComparison.OrdinalIgnoreCase))
                    {
                        // Found the contentTypes array
                        contentTypes = JsonSerializer.Deserialize<List<ContentType>>(ref reader, options);
                    }
                    else
                    {
                        // Skip other arrays
                        reader.Skip();
                    }
                    break;

                case JsonTokenType.StartObject:
                    if ("item".Equals(currentProperty, StringComparison.OrdinalIgnoreCase))
                    {
                        // Found the item object
                        Dictionary<string, IContentType>? localTypes = contentTypes?.ToDictionary(c => c.Key, c => (IContentType)c, StringComparer.OrdinalIgnoreCase);
                        localTypes ??= new Dictionary<string, IContentType>();
                        contentItem = ReadContentItem(ref reader, localTypes, options);
                    }
                    else
                    {
                        // Skip any other object
                        reader.Skip();
                    }
                    break;

                // Scalar values of other properties land here; Skip leaves such tokens in place,
                // so the loop simply moves on.
                default:
                    // Skip other property types
                    reader.Skip();
                    break;
            }
        }
        return contentItem!;
    }

    /// <summary>
    /// Reads one item from its start object up to its matching EndObject; nested objects and arrays
    /// are consumed whole, so the EndObject that stops the loop is always the item's own. Reader
    /// getter errors and failed status conversions surface as InvalidOperationException or
    /// FormatException and are rethrown as JsonException with the current property name as its
    /// path.
    /// </summary>
    internal ContentItem ReadContentItem(ref Utf8JsonReader reader, Dictionary<string, IContentType> contentTypes, JsonSerializerOptions options)
    {
        var currentProperty = string.Empty;
        var propertyValues = new Dictionary<string, object?>(StringComparer.OrdinalIgnoreCase);
        bool hasContentProperties = false;
        Utf8JsonReader propertiesReader = default;

        try
        {
            while (reader.Read() && reader.TokenType != JsonTokenType.EndObject)
            {
                switch (reader.TokenType)
                {
                    case JsonTokenType.PropertyName:
                        currentProperty = reader.GetString() ?? string.Empty;
                        break;

                    case JsonTokenType.StartObject:
                        if ("properties".Equals(currentProperty, StringComparison.OrdinalIgnoreCase))
                        {
                            // Copying the reader struct snapshots the position at the properties
                            // start token; the live reader then moves past the object and keeps
                            // reading the remaining fields.
                            propertiesReader = reader;
                            hasContentProperties = true;
                            reader.TrySkip();

                        }
                        else
                        {
                            ReadProperty(currentProperty, ref reader);
                        }
                        break;
                    case JsonTokenType.StartArray:
                    case JsonTokenType.String:
                    case JsonTokenType.Number:
                    case JsonTokenType.True:
                    case JsonTokenType.False:
                        // ReadProperty skips and returns null for unrecognized names, so only the
                        // known system fields reach the dictionary; JSON null tokens hit no case
                        // and are ignored.
                        object? value = ReadProperty(currentProperty, ref reader);
                        if (value is not null)
                        {
                            propertyValues[currentProperty] = value;
                        }
                        break;
                }
            }
            // Resolution waits until here because contentType or key may follow properties in the
            // JSON.
            if (hasContentProperties)
            {
                // determine the content type
                IContentType? contentType = ResolveContentType(propertyValues, contentTypes);

                if (contentType is not null)
                {
                    // Nested content types are looked up by key, first among the types supplied
                    // with the JSON, then through the resolver.
                    var contentPropertyDictionary = ContentDataPropertiesConverter.Read(
                        ref propertiesReader,
                        contentType,
                        key =>
                        {
                            if (contentTypes.TryGetValue(key, out var knownContentType))
                            {
                                return knownContentType;
                            }
                            return _contentTypeResolver.ResolveAsync(key).GetAwaiter().GetResult();
                        },
                        options);
                    return CreateContentItem(propertyValues, contentPropertyDictionary);
                }
            }
        }
        catch (Exception ex) when (ex is InvalidOperationException || ex is FormatException)
        {
            throw new JsonException(ex.Message, currentProperty, null, null, ex);
        }
        return CreateContentItem(propertyValues);
    }

    /// <summary>
    /// The contentType name is tried first against the supplied types, then against the resolver.
    /// If there is no name, the name is empty, or the lookup yields null, the type is resolved from
    /// the item key. Example: for {"key":"k1","contentType":"Page"} with no supplied types,
    /// ResolveAsync("Page") is called; if it yields null, ResolveFromContentAsync("k1") follows.
    /// </summary>
    private IContentType? ResolveContentType(Dictionary<string, object?> properties, Dictionary<string, IContentType> contentTypes)
    {
        IContentType? contentType = null;

        if (properties.TryGetValue("contentType", out object? contentTypeValue))
        {
            if (contentTypeValue is string contentTypeName)
            {
                if (!string.IsNullOrEmpty(contentTypeName) && !contentTypes.TryGetValue(contentTypeName, out contentType))
                {
                    // Fallback to ResolveAsync if not found in provided contentTypes
                    contentType = _contentTypeResolver.ResolveAsync(contentTypeName).GetAwaiter().GetResult();

                }
            }
        }

        if (contentType is null && properties.TryGetValue("key", out object? keyValue))
        {
            if (keyValue is string key && !string.IsNullOrEmpty(key))
            {
                contentType = _contentTypeResolver.ResolveFromContentAsync(key).GetAwaiter().GetResult();
            }
        }

        return contentType;
    }

    /// <summary>
    /// Names are matched case-insensitively by lowercasing. The current token is read as a string,
    /// as a VersionStatus converted from a string, or as a DateTimeOffset, so a token of another
    /// kind makes the getter throw. For example, a numeric version fails in GetString.
    /// </summary>
    private static object? ReadProperty(string currentProperty, ref Utf8JsonReader reader)
    {
        switch (currentProperty.ToLowerInvariant())
        {
            case "key":
            case "locale":
            case "displayname":
            case "contenttype":
            case "lastmodifiedby":
            case "container":
            case "owner":
            case "routesegment":
            case "version":
                return reader.GetString()!;
            case "status":
                return (VersionStatus)reader.GetString()!;
            case "published":
            case "lastmodified":
            case "expired":
            case "delaypublishuntil":
                return reader.GetDateTimeOffset();
        }
        reader.Skip();
        return default;
    }

    /// <summary>
    /// Every missing field falls back to an empty string, null or default, for instance
    /// lastModified becomes default(DateTimeOffset) rather than null. The casts hold because
    /// ReadProperty stored each name with the matching type, and the case-insensitive dictionary
    /// lets "displayName" find an entry stored as "displayname".
    /// </summary>
    private static ContentItem CreateContentItem(Dictionary<string, object?> properties, ContentPropertyDictionary? customProperties = null)
    {
        var key = properties.TryGetValue("key", out object? keyValue) && keyValue is string keyString ? keyString : string.Empty;
        var item = new ContentItem(properties.TryGetValue("contentType", out object? contentTypeValue) && contentTypeValue is string contentTypeName ? contentTypeName : string.Empty, key)
        {
            Version = properties.TryGetValue("version", out object? versionValue) ? (string)versionValue! : string.Empty,
            Locale = properties.TryGetValue("locale", out object? localeValue) ? (string)localeValue! : string.Empty,
            Container = properties.TryGetValue("container", out object? containerValue) ? (string?)containerValue : null,
            Owner = properties.TryGetValue("owner", out object? ownerValue) ? (string?)ownerValue : null,
            DisplayName = properties.TryGetValue("displayName", out object? displayNameValue) ? (string)displayNameValue! : string.Empty
        };
        item.Published = properties.TryGetValue("published", out object? publishedValue) ? (DateTimeOffset?)publishedValue : null;
        item.Expired = properties.TryGetValue("expired", out object? expiredValue) ? (DateTimeOffset?)expiredValue : null;
        item.Status = properties.TryGetValue("status", out object? statusValue) ? (VersionStatus)statusValue! : default;
        item.LastModified = properties.TryGetValue("lastModified", out object? lastModifiedValue) ? (DateTimeOffset)lastModifiedValue! : default;
        item.LastModifiedBy = properties.TryGetValue("lastModifiedBy", out object? lastModifiedByValue) ? (string)lastModifiedByValue! : string.Empty;
        item.DelayPublishUntil = properties.TryGetValue("delayPublishUntil", out object? delayPublishUntilValue) ? (DateTimeOffset?)delayPublishUntilValue : null;
        item.RouteSegment = properties.TryGetValue("routeSegment", out object? routeSegmentValue) ? (string)routeSegmentValue! : string.Empty;
        item.Properties = customProperties ?? [];
        return item;
    }

}
