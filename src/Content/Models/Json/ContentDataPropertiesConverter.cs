/*
 * Reads a JSON object of content properties into a ContentPropertyDictionary, and writes such a
 * dictionary back as a JSON object. Reading walks a Utf8JsonReader token by token and handles each
 * value according to the property type that the current content type declares. InternalRead loops
 * over one object, ReadProperty handles lists and undeclared names, and ReadValue converts single
 * values. Nested components and content components call InternalRead again with a copied context
 * whose content type and parent path are replaced, so error paths grow like
 * "properties.items[2].title". The reader is passed by ref throughout, so every helper must leave
 * it on the last token of the value it consumed.
 */
using Dalnonix.Cms.Forms.Core.Content.Models.PropertyDefinitions;
using System.Collections;
using System.Text.Json;

namespace Dalnonix.Cms.Forms.Core.Content.Models.Json;

internal static class ContentDataPropertiesConverter
{
    /// <summary>
    /// Entry point; the context's ParentProperty defaults to "properties", which starts every error
    /// path.
    /// </summary>
    public static ContentPropertyDictionary Read(ref Utf8JsonReader reader, IContentType currentContentType, Func<string, IContentType> contentTypeResolver, JsonSerializerOptions options)
    {
        return InternalRead(ref reader, new(currentContentType, contentTypeResolver, options));
    }

    /// <summary>
    /// Expects the reader on the object's StartObject; the first Read moves to the first property
    /// name, and the loop ends at the matching EndObject.
    /// </summary>
    private static ContentPropertyDictionary InternalRead(ref Utf8JsonReader reader, PropertyDeserializationContext context)
    {
        ContentPropertyDictionary properties = new(context.ContentType.Properties);
        string currentProperty = string.Empty;
        bool done = false;

        // Nested objects and arrays are consumed by the helpers, so the EndObject reached here
        // closes this object rather than a child.
        while (!done && reader.Read())
        {
            switch (reader.TokenType)
            {
                case JsonTokenType.PropertyName:
                    // The name is kept until its value token arrives; a null name becomes the
                    // empty key.
                    currentProperty = reader.GetString() ?? string.Empty;
                    break;
                case JsonTokenType.EndObject:
                    done = true;
                    break;
                case JsonTokenType.Null:
                    properties[currentProperty] = null;
                    break;
                case JsonTokenType.StartObject:
                case JsonTokenType.StartArray:
                case JsonTokenType.String:
                case JsonTokenType.Number:
                case JsonTokenType.True:
                case JsonTokenType.False:
                    // ReadProperty must consume the whole value, including any nested object or
                    // array, before the loop reads the next token.
                    properties[currentProperty] = ReadProperty(ref reader, currentProperty, context);
                    break;
            }
        }

        return properties;
    }

    private static object? ReadProperty(ref Utf8JsonReader reader, string currentProperty, PropertyDeserializationContext context)
    {
        // Names are looked up in the current content type's declared properties; an undeclared
        // name is passed over with Skip, which moves past the whole value and its children.
        if (context.ContentType.Properties.TryGetValue(currentProperty, out var propertyType))
        {
            // List property
            if (propertyType is IListProperty listProperty)
            {
                // A list property accepts only a JSON array, so a scalar or object raises a
                // JsonException with a path such as "properties.tags".
                if (reader.TokenType != JsonTokenType.StartArray)
                {
                    throw new JsonException("Could not read value as a list. Expected array.", $"{context.ParentProperty}.{currentProperty}", null, null);
                }

                // Builds a typed List<T> through reflection from the item data type. For example,
                // Integer items give a List<int>, and Component items give a List<IContentData>.
                Type itemType = ResolveNetType(listProperty.Items.Type);
                IList? list = Activator.CreateInstance(typeof(List<>).MakeGenericType(itemType)) as IList;
                // Starting at -1 means the first increment labels the first element [0], which
                // gives paths such as "tags[0]".
                int index = -1;

                while (reader.Read() && reader.TokenType != JsonTokenType.EndArray)
                {
                    index += 1;
                    var value = ReadValue(ref reader, $"{currentProperty}[{index}]",
                        listProperty.Items.Type,
                        (listProperty.Items as IComponentListItem)?.ContentType, context);

                    // Items that read as null are left out, such as a JSON null string or a
                    // component whose type cannot be resolved. Later list positions can then
                    // differ from the array indexes used in error paths.
                    if (value is not null)
                    {
                        list!.Add(value);
                    }
                }
                return list;
            }

            // A non-list property passes a component content type only when its definition is an
            // IComponentProperty; otherwise it passes null.
            return ReadValue(ref reader, currentProperty, propertyType.Type,
                (propertyType as IComponentProperty)?.ContentType, context);
        }
        else
        {
            reader.Skip();
        }

        return null;
    }

    private static object? ReadValue(ref Utf8JsonReader reader, string currentProperty, PropertyDataType type, string? contentType, PropertyDeserializationContext context)
    {
        // Local function to get the current property path
        string currentPropertyPath() => context.ParentProperty + "." + currentProperty;

        try
        {
            // Scalar getters read the current token without advancing. Content and Component
            // consume their whole object, and unhandled types are skipped. For example, an Integer
            // property holding "42" makes GetInt32 throw InvalidOperationException, which is
            // rethrown as a JsonException at "properties.count".
            return type.ToString().ToLowerInvariant() switch
            {
                PropertyDataTypeKey.Lowered.Binary => new Uri(reader.GetString()!, UriKind.RelativeOrAbsolute),
                PropertyDataTypeKey.Lowered.String => reader.GetString(),
                PropertyDataTypeKey.Lowered.Url => reader.GetAndValidateUrl(currentPropertyPath()),
                PropertyDataTypeKey.Lowered.Boolean => reader.GetBoolean(),
                PropertyDataTypeKey.Lowered.Integer => reader.GetInt32(),
                PropertyDataTypeKey.Lowered.Float => reader.GetAndValidateDouble(currentPropertyPath()),
                PropertyDataTypeKey.Lowered.DateTime => reader.GetDateTimeOffset(),
                PropertyDataTypeKey.Lowered.ContentReference => ReadContentReference(ref reader, currentProperty, context),
                PropertyDataTypeKey.Lowered.Content => ReadContentComponent(ref reader, context with { ParentProperty = currentPropertyPath() }),
                PropertyDataTypeKey.Lowered.Component => ReadComponent(ref reader, contentType, context with { ParentProperty = currentPropertyPath() }),
                _ => SkipAndReturnNull(ref reader),
            };
        }
        catch (Exception ex) when (ex is InvalidOperationException or FormatException)
        {
            // The original exception is kept as the inner exception. A JsonException thrown by a
            // nested read is not caught here, so it keeps its deeper path.
            throw new JsonException(ex.Message, currentPropertyPath(), null, null, ex);
        }
    }

    // Helper to reduce code duplication for unmatched/unsupported types
    private static object? SkipAndReturnNull(ref Utf8JsonReader reader)
    {
        // Skip moves past the value and all of its children, which keeps the caller's loop in step
        // with the JSON.
        reader.Skip();
        return null;
    }

    private static ContentData? ReadComponent(ref Utf8JsonReader reader, string? contentType, PropertyDeserializationContext context)
    {
        // A null list item reads as null, and any other value than an object is an error.
        if (reader.TokenType == JsonTokenType.Null)
        {
            return null;
        }

        if (reader.TokenType != JsonTokenType.StartObject)
        {
            throw new JsonException("Could not read value as component. Expected object.", context.ParentProperty, null, null);
        }

        // The content type comes from the component definition; if it cannot be resolved, the
        // whole object is skipped and the component reads as null.
        var newContentType = context.ContentTypeResolver(contentType!);
        if (newContentType is null)
        {
            reader.Skip();
            return null;
        }
        ContentData componentData = new(newContentType);
        // The nested object is read against the resolved type's properties, while the parent path
        // set by ReadValue is kept.
        componentData.Properties = InternalRead(ref reader, context with { ContentType = newContentType });
        return componentData;
    }

    private static ContentComponent? ReadContentComponent(ref Utf8JsonReader reader, PropertyDeserializationContext context)
    {
        if (reader.TokenType != JsonTokenType.StartObject)
        {
            throw new JsonException("Could not read value as Content component. Expected object.", context.ParentProperty, null, null);
        }

        // Stays false for an empty object, so {} yields null instead of an empty ContentComponent.
        bool innerObjectStarted = false;
        ContentComponent? contentComponent = new();
        while (reader.Read() && reader.TokenType != JsonTokenType.EndObject)
        {
            if (reader.TokenType == JsonTokenType.PropertyName)
            {
                innerObjectStarted = true;

                string? currentProperty = reader.GetString();
                // Moves to the member's value, so each case below reads from the value token.
                reader.Read();
                // Member names are matched without regard to case, so "ContentType" and
                // "contenttype" are treated the same.
                switch (currentProperty?.ToLowerInvariant())
                {
                    case "contenttype":
                        // An empty contentType string is ignored, which leaves the component
                        // without a type.
                        if (reader.GetString() is not { Length: > 0 } contentTypeKey)
                        {
                            break;
                        }

                        if (context.ContentTypeResolver(contentTypeKey) is not { } contentType)
                        {
                            throw new JsonException($"Unable to find a content type '{contentTypeKey}'. Please ensure that the provided content type key matches an existing content type.", $"{context.ParentProperty}.{currentProperty}", null, null);
                        }

                        // Replacing the context makes a later "content" member read against this
                        // type's property definitions.
                        context = context with { ContentType = contentType };
                        contentComponent.ContentType = contentTypeKey;
                        break;
                    case "reference":
                        // A reference that deserializes to null is stored as
                        // ContentReference.Empty.
                        contentComponent.Reference = ReadContentReference(ref reader, currentProperty, context) ?? ContentReference.Empty;
                        break;
                    case "segments":
                        contentComponent.Segments.AddRange(JsonSerializer.Deserialize<List<string>>(ref reader, context.Options) ?? Enumerable.Empty<string>());
                        break;
                    case "segmentationgroup":
                        contentComponent.SegmentationGroup = reader.GetString() ?? "";
                        break;
                    case "displayoption":
                        contentComponent.DisplayOption = reader.GetString() ?? "";
                        break;
                    case "name":
                        contentComponent.Name = reader.GetString() ?? "";
                        break;
                    case "content":
                        if (reader.TokenType == JsonTokenType.Null)
                        {
                            contentComponent.Content = null;
                            break;
                        }

                        // Content can only be typed once its type is known, so
                        // {"content":{...},"contentType":"x"} fails while the reverse order
                        // succeeds. A null content needs no type.
                        if (string.IsNullOrEmpty(contentComponent.ContentType))
                        {
                            throw new JsonException("Member 'contentType' must be specified before 'content' for content components.", context.ParentProperty, null, null);
                        }

                        contentComponent.Content = new(context.ContentType)
                        {
                            Properties = InternalRead(ref reader, context with { ParentProperty = $"{context.ParentProperty}.{currentProperty}" })
                        };
                        break;
                    default:
                        // Unrecognised members are passed over together with their nested values.
                        reader.TrySkip();
                        break;
                }
            }
        }

        return innerObjectStarted
            ? contentComponent
            : null;
    }

    private static ContentReference? ReadContentReference(ref Utf8JsonReader reader, string? currentProperty, PropertyDeserializationContext context)
    {
        try
        {
            // The format is set by whatever converter the options hold for ContentReference. Any
            // JsonException is replaced by one that names the expected cms URI form and the
            // property path.
            return JsonSerializer.Deserialize<ContentReference>(ref reader, context.Options);
        }
        catch (JsonException ex)
        {
            throw new JsonException("Could not read value as 'ContentReference'. Expected content URI with format 'cms://content/<key>'.", $"{context.ParentProperty}.{currentProperty}", null, null, ex);
        }
    }

    /// <summary>
    /// These types must match what ReadValue returns, because list items are added to the
    /// List&lt;T&gt; built from them. Url has no entry here, so Url items go into a
    /// List&lt;object&gt;.
    /// </summary>
    private static Type ResolveNetType(PropertyDataType propertyDataType)
    {
        return propertyDataType.ToString().ToLowerInvariant() switch
        {
            PropertyDataTypeKey.Lowered.Binary => typeof(Uri),
            PropertyDataTypeKey.Lowered.String => typeof(string),
            PropertyDataTypeKey.Lowered.Boolean => typeof(bool),
            PropertyDataTypeKey.Lowered.Integer => typeof(int),
            PropertyDataTypeKey.Lowered.Float => typeof(double),
            PropertyDataTypeKey.Lowered.DateTime => typeof(DateTimeOffset),
            PropertyDataTypeKey.Lowered.ContentReference => typeof(ContentReference),
            PropertyDataTypeKey.Lowered.Content => typeof(IContentComponent),
            PropertyDataTypeKey.Lowered.Component => typeof(IContentData),
            _ => typeof(object)
        };
    }

    public static void Write(Utf8JsonWriter writer, IReadOnlyDictionary<string, object?> properties, JsonSerializerOptions options)
    {
        writer.WriteStartObject();
        foreach (var (key, value) in properties)
        {
            // Keys are written exactly as stored, with no naming policy applied.
            writer.WritePropertyName(key);
            if (value is not null)
            {
                // Each value is serialized by its runtime type, so nested ContentData, lists and
                // references use whatever converters the options hold for those types.
                JsonSerializer.Serialize(writer, value, value.GetType(), options);
            }
            else
            {
                writer.WriteNullValue();
            }
        }
        writer.WriteEndObject();
    }

#nullable enable
    /// <summary>
    /// As a record struct, each `with` expression makes a copy. Changes made for a nested read,
    /// such as a new ContentType or ParentProperty, never reach the caller's context.
    /// </summary>
    record struct PropertyDeserializationContext(IContentType ContentType, Func<string, IContentType> ContentTypeResolver, JsonSerializerOptions Options, string ParentProperty = "properties");
#nullable restore
}
