/*
 * Serializes paged result lists as a JSON object that holds an items array, the page index, the
 * page size and an optional total item count. The factory accepts both the concrete paged type and
 * the IPagedEnumerable<> interface, then uses reflection to build a typed inner converter for the
 * item type. That converter reads the item converter and the case rule from the options once, at
 * construction, so it stays tied to that options instance.
 */
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Dalnonix.Cms.Forms.Core.Content.Models.Json;

internal class PagedEnumerableConverterFactory : JsonConverterFactory
{
    public override bool CanConvert(Type typeToConvert)
    {
        if (!typeToConvert.IsGenericType)
        {
            return false;
        }

        var typeDefinition = typeToConvert.GetGenericTypeDefinition();

        // Only the generic definitions are compared, so any item type matches, for example
        // IPagedEnumerable<string>, and its first generic argument becomes the item type.
        return typeDefinition == PagedEnumerable.ConcreteTypeDefinition
           || typeDefinition == typeof(IPagedEnumerable<>);
    }

    public override JsonConverter CreateConverter(Type typeToConvert, JsonSerializerOptions options)
    {
        var itemType = typeToConvert.GetGenericArguments()[0];

        return (JsonConverter)Activator.CreateInstance(
            type: typeof(PagedEnumerableConverter<>).MakeGenericType(itemType),
            bindingAttr: BindingFlags.Instance | BindingFlags.Public,
            binder: null,
            args: [options],
            culture: null)!;
    }

    private class PagedEnumerableConverter<T> : JsonConverter<IPagedEnumerable<T>>
    {
        private readonly JsonEncodedText _itemsName;
        private readonly JsonEncodedText _pageIndexName;
        private readonly JsonEncodedText _pageSizeName;
        private readonly JsonEncodedText _totalItemCountName;
        private readonly JsonConverter<T> _itemConverter;
        private readonly StringComparer _propertyNameComparer;

        public PagedEnumerableConverter(JsonSerializerOptions options)
        {
            // Output names are passed once through the naming policy and encoded for reuse; under
            // camelCase, PageIndex becomes pageIndex.
            _itemsName = JsonEncodedText.Encode(options.PropertyNamingPolicy?.ConvertName("Items") ?? "Items");
            _pageIndexName = JsonEncodedText.Encode(options.PropertyNamingPolicy?.ConvertName("PageIndex") ?? "PageIndex");
            _pageSizeName = JsonEncodedText.Encode(options.PropertyNamingPolicy?.ConvertName("PageSize") ?? "PageSize");
            _totalItemCountName = JsonEncodedText.Encode(options.PropertyNamingPolicy?.ConvertName("TotalItemCount") ?? "TotalItemCount");

            _itemConverter = (JsonConverter<T>)options.GetConverter(typeof(T));
            // The case rule is fixed here from the options, so later changes to
            // PropertyNameCaseInsensitive do not affect this instance.
            _propertyNameComparer = options.PropertyNameCaseInsensitive ? StringComparer.OrdinalIgnoreCase : StringComparer.Ordinal;
        }

        public override IPagedEnumerable<T> Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            List<T>? items = null;
            // Defaults for properties missing from the JSON are page 0, page size 100, and -1 for
            // an unknown total count.
            int pageIndex = 0, pageSize = PagedEnumerable.DefaultPageSize, totalItemCount = PagedEnumerable.UnknownTotalItemCount;

            // Each pass starts on a property name, and GetPropertyName steps onto its value before
            // the names are compared.
            while (reader.Read() && reader.TokenType is not JsonTokenType.EndObject)
            {
                var propertyName = reader.GetPropertyName();

                // Incoming names are compared with the PascalCase names through the chosen
                // comparer, so under case-insensitive matching both items and Items match.
                if (_propertyNameComparer.Equals(propertyName, "Items"))
                {
                    items = reader.GetArray(options, _itemConverter);
                }
                else if (_propertyNameComparer.Equals(propertyName, "PageIndex"))
                {
                    pageIndex = reader.GetInt32();
                }
                else if (_propertyNameComparer.Equals(propertyName, "PageSize"))
                {
                    pageSize = reader.GetInt32();
                }
                else if (_propertyNameComparer.Equals(propertyName, "TotalItemCount"))
                {
                    totalItemCount = reader.GetInt32();
                }
                else
                {
                    // Other members are passed over together with their nested values.
                    reader.Skip();
                }
            }

            // A missing items array gives an empty page instead of a null list.
            return PagedEnumerable.Create(items ?? Enumerable.Empty<T>(), pageIndex, pageSize, totalItemCount);
        }

        public override void Write(Utf8JsonWriter writer, IPagedEnumerable<T> value, JsonSerializerOptions options)
        {
            writer.WriteStartObject();

            writer.WritePropertyName(_itemsName);
            writer.WriteStartArray();

            // The item writer is chosen on every call, so interface item types can be written by
            // their runtime type.
            var itemWriter = GetItemWriter(_itemConverter);
            foreach (var item in value.Items)
            {
                itemWriter.Invoke(writer, item, options);
            }

            writer.WriteEndArray();

            writer.WriteNumber(_pageIndexName, value.PageIndex);
            writer.WriteNumber(_pageSizeName, value.PageSize);

            // -1 marks an unknown total, so the property is left out instead of being written as
            // -1.
            if (value.TotalItemCount is not PagedEnumerable.UnknownTotalItemCount)
            {
                writer.WriteNumber(_totalItemCountName, value.TotalItemCount);
            }

            writer.WriteEndObject();
        }

        /// <summary>
        /// When the item type is an interface that extends at least one other interface, each item
        /// is serialized by its runtime type and nulls are written as JSON null. In every other
        /// case the item converter taken at construction writes the items.
        /// </summary>
        private Action<Utf8JsonWriter, T, JsonSerializerOptions> GetItemWriter(JsonConverter<T> itemConverter)
        {
            if (typeof(T).IsInterface)
            {
                var interfaces = typeof(T).GetInterfaces();
                if (interfaces is { Length: > 0 })
                {
                    return (writer, item, options) =>
                    {
                        if (item is null)
                        {
                            writer.WriteNullValue();
                            return;
                        }

                        JsonSerializer.Serialize(writer, item, item.GetType(), options);
                    };
                }
            }

            return itemConverter.Write;
        }
    }
}
