/*
 * Fallback converter for property types that have no dedicated converter: values pass through
 * unchanged in both directions, and the property is read and written in its own SaveData and
 * LoadData storage form.
 */
using EPiServer.Core;

namespace Dalnonix.Cms.Forms.Core.Content.ModelMapping.ContentProperties;

internal class DefaultPropertyConverter : PropertyConverter<PropertyData, object, object>
{
    public override object GetInternalValue(PropertyData propertyData, PropertyMappingContext context)
    {
        return propertyData.SaveData();
    }

    public override object ToInternal(object publicValue, PropertyMappingContext mappingContext)
    {
        return publicValue;
    }

    public override void SetInternalValue(PropertyData propertyData, object internalValue)
    {
        propertyData.LoadData(internalValue);
    }

    public override object ToPublic(object internalValue, PropertyMappingContext mappingContext)
    {
        return internalValue;
    }
}
