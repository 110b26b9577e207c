/*
 * Passes yes/no values through unchanged in both directions and only adapts the property's
 * nullable storage.
 */
using EPiServer.Core;

namespace Dalnonix.Cms.Forms.Core.Content.ModelMapping.ContentProperties;

internal class BooleanConverter : PropertyConverter<PropertyBoolean, bool, bool>
{
    public override bool GetInternalValue(PropertyBoolean propertyData, PropertyMappingContext context)
    {
        // An unset property is read as false.
        return propertyData.Boolean ?? false;
    }

    public override void SetInternalValue(PropertyBoolean propertyData, bool internalValue)
    {
        propertyData.Boolean = internalValue;
    }

    public override bool ToInternal(bool publicValue, PropertyMappingContext mappingContext)
    {
        return publicValue;
    }

    public override bool ToPublic(bool internalValue, PropertyMappingContext mappingContext)
    {
        return internalValue;
    }
}
