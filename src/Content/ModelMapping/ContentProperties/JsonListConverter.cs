/*
 * Maps list properties either as typed collections or as raw JSON, depending on the element type
 * of the property's value type. Lists of string, ContentReference, DateTime, double or int go
 * through CollectionListConverter and must be an IList in the public model. Any other element type
 * is handled by JsonStringConverter and must be a JSON string. ToInternal and ToPublic decide from
 * context.CurrentProperty, so the context must point at the property being mapped.
 */
using System.Collections;
using EPiServer.Core;
using ContentReference = EPiServer.Core.ContentReference;

namespace Dalnonix.Cms.Forms.Core.Content.ModelMapping.ContentProperties;

internal sealed class JsonListConverter(JsonStringConverter jsonConverter, CollectionListConverter collectionListConverter) : PropertyConverter<PropertyList, object, object>
{
    private readonly JsonStringConverter _jsonConverter = jsonConverter;
    private readonly CollectionListConverter _collectionListConverter = collectionListConverter;

    // list of supported json value types
    private static readonly HashSet<Type> SupportedJsonLists =
    [
        typeof(string),
        typeof(ContentReference),
        typeof(DateTime),
        typeof(double),
        typeof(int)
    ];

    public override void SetInternalValue(PropertyList propertyData, object internalValue)
    {
        if (IsSupportedList(propertyData.PropertyValueType))
        {
            propertyData.Value = internalValue;
        }
        else
        {
            // JsonStringConverter casts the value to string, so the internal value must already be
            // JSON text.
            _jsonConverter.SetInternalValue(propertyData, internalValue);
        }
    }

    public override object? ToInternal(object? list, PropertyMappingContext context)
    {
        if (IsSupportedList(context.CurrentProperty.PropertyValueType))
        {
            return _collectionListConverter.ToInternal(CastAndValidate<IList>(context, list)!, context);
        }

        return _jsonConverter.ToInternal(CastAndValidate<string>(context, list)!, context);
    }

    public override object? ToPublic(object? internalValue, PropertyMappingContext context)
    {
        if (IsSupportedList(context.CurrentProperty.PropertyValueType))
        {
            return _collectionListConverter.ToPublic(CastAndValidate<IList>(context, internalValue)!, context);
        }

        // The argument is ignored because JsonStringConverter.ToPublic reads the JSON from
        // context.CurrentProperty, which it casts to PropertyJson.
        return _jsonConverter.ToPublic(string.Empty, context);
    }

    private static bool IsSupportedList(Type propertyValueType)
    {
        // Takes the element type from an implemented IEnumerable<T>, so IList<int> gives int,
        // which is supported; First throws InvalidOperationException if the type implements no
        // generic IEnumerable.
        var enumeratedType = propertyValueType.GetInterfaces().First(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>));
        var valueType = enumeratedType.GetGenericArguments()[0];
        return SupportedJsonLists.Contains(valueType);
    }
}
