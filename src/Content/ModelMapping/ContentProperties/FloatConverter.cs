/*
 * Maps floating-point number properties as doubles with no conversion in either direction; an
 * unset FloatNumber reads as 0, so an empty value and zero look the same in the public model.
 */
using EPiServer.Core;

namespace Dalnonix.Cms.Forms.Core.Content.ModelMapping.ContentProperties;

internal class FloatConverter : PropertyConverter<PropertyFloatNumber, double, double>
{
    public override double GetInternalValue(PropertyFloatNumber propertyData, PropertyMappingContext context)
    {
        return propertyData.FloatNumber.GetValueOrDefault();
    }

    public override void SetInternalValue(PropertyFloatNumber propertyData, double internalValue)
    {
        propertyData.FloatNumber = internalValue;
    }

    public override double ToInternal(double publicValue, PropertyMappingContext mappingContext)
    {
        return publicValue;
    }

    public override double ToPublic(double internalValue, PropertyMappingContext mappingContext)
    {
        return internalValue;
    }
}
