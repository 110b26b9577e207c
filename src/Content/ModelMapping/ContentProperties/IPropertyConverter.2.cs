/*
 * The non-generic contract lets PropertyConverterResolver hold converters of different types in
 * one list and call them with object values; the generic contract adds typed conversions. The
 * resolver reads its type arguments by reflection: the first is the property data type and the
 * second is the internal value type.
 */
using Dalnonix.Cms.Forms.Core.Content.Models;
using EPiServer.Core;

namespace Dalnonix.Cms.Forms.Core.Content.ModelMapping.ContentProperties;

internal interface IPropertyConverter
{
    object ToPublic(PropertyData internalValue, PropertyMappingContext mappingContext);

    void ToInternal(object publicValue, PropertyData property, PropertyMappingContext mappingContext);

    object ToPublic(object internalValue, PropertyMappingContext mappingContext);

    /// <summary>
    /// Converts the public value to its internal type.
    /// </summary>
    object ToInternal(object publicValue, PropertyMappingContext mappingContext);
}

internal interface IPropertyConverter<TPropertyData, TInternalType, TPublicType> : IPropertyConverter
    where TPropertyData : PropertyData
{
    TPublicType ToPublic(TInternalType internalValue, PropertyMappingContext mappingContext);

    TInternalType ToInternal(TPublicType publicValue, PropertyMappingContext mappingContext);
}
