/*
 * Passes short string properties through unchanged: GetInternalValue and SetInternalValue read and
 * write the String value, and ToInternal and ToPublic return their input, so the stored and public
 * forms are the same string.
 */
using EPiServer.Core;

namespace Dalnonix.Cms.Forms.Core.Content.ModelMapping.ContentProperties;

internal class StringConverter : PropertyConverter<PropertyString, string, string>
{
    public override string GetInternalValue(PropertyString propertyData, PropertyMappingContext context)
    {
        return propertyData.String;
    }

    public override string ToInternal(string publicValue, PropertyMappingContext mappingContext)
    {
        return publicValue;
    }

    public override void SetInternalValue(PropertyString propertyData, string internalValue)
    {
        propertyData.String = internalValue;
    }

    public override string ToPublic(string internalValue, PropertyMappingContext mappingContext)
    {
        return internalValue;
    }
}
