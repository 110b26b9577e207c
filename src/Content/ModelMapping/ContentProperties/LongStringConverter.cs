/*
 * Passes long string properties through unchanged: GetInternalValue and SetInternalValue read and
 * write the LongString value, and ToInternal and ToPublic return their input, so the stored and
 * public forms are the same string.
 */
using EPiServer.Core;

namespace Dalnonix.Cms.Forms.Core.Content.ModelMapping.ContentProperties;

internal class LongStringConverter : PropertyConverter<PropertyLongString, string, string>
{
    public override string GetInternalValue(PropertyLongString propertyData, PropertyMappingContext context)
    {
        return propertyData.LongString;
    }

    public override string ToInternal(string publicValue, PropertyMappingContext mappingContext)
    {
        return publicValue;
    }

    public override void SetInternalValue(PropertyLongString propertyData, string internalValue)
    {
        propertyData.LongString = internalValue;
    }

    public override string ToPublic(string internalValue, PropertyMappingContext mappingContext)
    {
        return internalValue;
    }
}
