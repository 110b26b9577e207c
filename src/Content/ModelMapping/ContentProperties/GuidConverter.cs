/*
 * Maps GUID properties to and from strings. Guid.Parse accepts the usual GUID formats and throws
 * FormatException on anything else, ToPublic writes the hyphenated 'D' form, and an unset property
 * reads as Guid.Empty.
 */
using EPiServer.SpecializedProperties;

namespace Dalnonix.Cms.Forms.Core.Content.ModelMapping.ContentProperties;

internal class GuidConverter : PropertyConverter<PropertyGuid, Guid, string>
{
    public override Guid GetInternalValue(PropertyGuid propertyData, PropertyMappingContext context)
    {
        return propertyData.Guid.GetValueOrDefault();
    }

    public override void SetInternalValue(PropertyGuid propertyData, Guid internalValue)
    {
        propertyData.Guid = internalValue;
    }

    public override Guid ToInternal(string publicValue, PropertyMappingContext mappingContext)
    {
        return Guid.Parse(publicValue);
    }

    public override string ToPublic(Guid internalValue, PropertyMappingContext mappingContext)
    {
        return internalValue.ToString();
    }
}
