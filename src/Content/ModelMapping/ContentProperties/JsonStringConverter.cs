/*
 * Exposes JSON properties as their raw stored text. Writing and reading both go through the CMS's
 * value converter for the property's type, carrying the text in a PropertyDataRecord's LongString.
 * ToInternal passes the string through without parsing it.
 */
using EPiServer.Core;
using EPiServer.DataAccess.Internal;

namespace Dalnonix.Cms.Forms.Core.Content.ModelMapping.ContentProperties;

internal class JsonStringConverter(PropertyValueConverterFactory propertyValueConverterFactory) : PropertyConverter<PropertyJson, object, string>
{
    private readonly PropertyValueConverterFactory _propertyValueConverterFactory = propertyValueConverterFactory;

    public override void SetInternalValue(PropertyJson propertyData, object internalValue)
    {
        _propertyValueConverterFactory.Get(propertyData.GetType()).SetValue(propertyData, new PropertyDataRecord { LongString = (string)internalValue }, new PropertyValueConverterContext());
    }

    public override string ToInternal(string publicValue, PropertyMappingContext mappingContext)
    {
        return publicValue;
    }

    public override string? ToPublic(object? internalValue, PropertyMappingContext mappingContext)
    {
        var propertyData = (PropertyJson)mappingContext.CurrentProperty;
        // Reads from context.CurrentProperty rather than from the argument, so callers may pass
        // any value.
        return _propertyValueConverterFactory.Get(propertyData.GetType()).GetValue(propertyData, new PropertyValueConverterContext()).LongString;
    }
}
