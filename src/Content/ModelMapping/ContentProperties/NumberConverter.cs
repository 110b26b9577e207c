/*
 * Maps a number property to a plain int in both directions; the conversions return their input
 * unchanged.
 */
using EPiServer.Core;

namespace Dalnonix.Cms.Forms.Core.Content.ModelMapping.ContentProperties;

internal class NumberConverter : PropertyConverter<PropertyNumber, int, int>
{
    public override int GetInternalValue(PropertyNumber propertyData, PropertyMappingContext context)
    {
        // A property with no number reads as 0, so an empty value and an explicit zero look the
        // same.
        return propertyData.Number.GetValueOrDefault();
    }

    public override void SetInternalValue(PropertyNumber propertyData, int internalValue)
    {
        propertyData.Number = internalValue;
    }

    public override int ToInternal(int publicValue, PropertyMappingContext mappingContext)
    {
        return publicValue;
    }

    public override int ToPublic(int internalValue, PropertyMappingContext mappingContext)
    {
        return internalValue;
    }
}
