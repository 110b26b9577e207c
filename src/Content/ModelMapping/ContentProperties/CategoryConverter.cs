/*
 * Stores categories as a CategoryList internally. Exposes them publicly as a plain list of
 * category ids, building each side from the other's entries.
 */
using EPiServer.Core;

namespace Dalnonix.Cms.Forms.Core.Content.ModelMapping.ContentProperties;

internal class CategoryConverter : PropertyConverter<PropertyCategory, CategoryList, IList<int>>
{
    public override CategoryList GetInternalValue(PropertyCategory propertyData, PropertyMappingContext context)
    {
        return propertyData.Category;
    }

    public override void SetInternalValue(PropertyCategory propertyData, CategoryList internalValue)
    {
        propertyData.Category = internalValue;
    }

    public override CategoryList ToInternal(IList<int> publicValue, PropertyMappingContext mappingContext)
    {
        return new CategoryList(publicValue);
    }

    public override IList<int> ToPublic(CategoryList internalValue, PropertyMappingContext mappingContext)
    {
        // Copies into a new list, so changes to the public value don't touch the stored
        // CategoryList.
        return internalValue.ToList();
    }
}
