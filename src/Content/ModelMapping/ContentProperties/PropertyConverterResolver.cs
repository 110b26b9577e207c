/*
 * Chooses a converter for a property data type or for a value type. The constructor indexes each
 * registered converter by the first type argument of its IPropertyConverter<,,> interface. Resolve
 * and ResolveValueConverter search that index and cache each answer per requested type, so
 * reflection runs once per type. When several converters fit, the one whose type has the smallest
 * GetDistance to the requested type wins.
 */
using System.Collections.Concurrent;
using EPiServer.Core;
using EPiServer.SpecializedProperties;
using Microsoft.Extensions.Logging;
using Dalnonix.Cms.Forms.Core.Internal;

namespace Dalnonix.Cms.Forms.Core.Content.ModelMapping.ContentProperties;

internal class PropertyConverterResolver
{
    private readonly Dictionary<Type, IPropertyConverter> _propertyDataConverters = [];
    private readonly ConcurrentDictionary<Type, IPropertyConverter> _resolvedPropertyValueConverters = [];
    private readonly ConcurrentDictionary<Type, IPropertyConverter> _resolvedPropertyDataConverter = [];

    public PropertyConverterResolver(IEnumerable<IPropertyConverter> propertyConverters, ILogger<PropertyConverterResolver> logger)
    {
        foreach (var converter in propertyConverters)
        {
            // The interface is matched by name, so any closed IPropertyConverter<,,> fits; First
            // throws if a converter lacks it.
            var propertyType = converter.GetType().GetInterfaces()
                .First(t => t.Name.Equals(typeof(IPropertyConverter<,,>).Name, StringComparison.Ordinal)).GetGenericArguments().First();
            // The first converter registered for a property type is kept, and later ones are only
            // logged.
            if (_propertyDataConverters.TryGetValue(propertyType, out var existingConverter))
            {
                logger.DuplicateTypeConverters(propertyType, existingConverter.GetType(), converter.GetType());
            }
            else
            {
                _propertyDataConverters[propertyType] = converter;
            }
        }
    }

    public IPropertyConverter ResolveValueConverter(Type valueType)
    {
        return _resolvedPropertyValueConverters.GetOrAdd(valueType, t =>
        {
            List<(Type propType, IPropertyConverter converter)> matchingValueConverters = new();
            foreach (var converter in _propertyDataConverters.Values)
            {
                // Index 1 is the internal value type, e.g. EPiServer.Url for UrlConverter, so
                // value types are matched against what converters store.
                var propertyValueType = converter.GetType().GetInterfaces()
                    .First(interfaceType => interfaceType.Name.Equals(typeof(IPropertyConverter<,,>).Name, StringComparison.Ordinal)).GetGenericArguments()[1];
                // Converters whose internal type is object are skipped, since object is assignable
                // from every type and would match anything.
                if (propertyValueType.GetUnderlyingType() == typeof(object))
                {
                    continue;
                }

                if (propertyValueType.IsAssignableFrom(t))
                {
                    matchingValueConverters.Add((propertyValueType, converter));
                }
            }

            // When nothing matches, null is returned and cached like any other answer.
            return matchingValueConverters
                .OrderBy(e => e.propType.GetDistance(t))
                .Select(e => e.converter)
                .FirstOrDefault();
        });
    }

    public IPropertyConverter? Resolve(PropertyData property)
    {
        return _resolvedPropertyDataConverter.GetOrAdd(property.GetType(), t =>
        {
            // An exact type match wins; otherwise a property type with no converter of its own
            // gets the converter of its nearest registered base type.
            if (!_propertyDataConverters.TryGetValue(t, out var propertyConverter))
            {
                propertyConverter = _propertyDataConverters
                    .Where(e => e.Key.IsAssignableFrom(t))
                    .OrderBy(p => p.Key.GetDistance(t))
                    .Select(pair => pair.Value).FirstOrDefault();
            }

            return propertyConverter;
        });
    }
}

internal static partial class PropertyConverterResolverExtensions
{
    [LoggerMessage(LogLevel.Warning, "There is multiple property converters registered for type '{PropertyType}'. '{RegisteredType}' is used and '{DuplicateType}' is ignored.")]
    public static partial void DuplicateTypeConverters(this ILogger<PropertyConverterResolver> logger, Type propertyType, Type registeredType, Type duplicateType);
}
