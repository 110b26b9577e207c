/*
 * The non-generic contract lets PropertyConverterResolver hold converters of different types in
 * one list and call them with object values; the generic contract adds typed conversions. The
 * resolver reads its type arguments by reflection: the first is the property data type and the
 * second is the internal value type.
 */
using EPiServer.Core;
using System.ComponentModel.DataAnnotations;

namespace Dalnonix.Cms.Forms.Core.Content.ModelMapping.ContentProperties;

/// <summary>
/// Internal interface for converting between EPiServer internal property data types and public content model types.
/// </summary>
/// <typeparam name="TPropertyData">The EPiServer internal property data type (must inherit from PropertyData).</typeparam>
/// <typeparam name="TInternalType">The internal type for the property value.</typeparam>
/// <typeparam name="TPublicType">The public type for the property value.</typeparam>
internal interface IPropertyConverter<TPropertyData, TInternalType, TPublicType> : IPropertyConverter
    where TPropertyData : PropertyData
{
    /// <summary>
    /// Converts an internal property value to its public representation.
    /// </summary>
    /// <param name="internalValue">The internal property value.</param>
    /// <param name="mappingContext">The property mapping context.</param>
    /// <returns>The public property value.</returns>
    TPublicType ToPublic(TInternalType internalValue, PropertyMappingContext mappingContext);

    /// <summary>
    /// Converts a public property value to its internal representation.
    /// </summary>
    /// <param name="publicValue">The public property value.</param>
    /// <param name="mappingContext">The property mapping context.</param>
    /// <returns>The internal property value.</returns>
    TInternalType ToInternal(TPublicType publicValue, PropertyMappingContext mappingContext);

    /// <summary>
    /// Retrieves the internal value from a property data object.
    /// </summary>
    /// <param name="propertyData">The EPiServer property data object.</param>
    /// <param name="context">The property mapping context.</param>
    /// <returns>The internal value from the property data.</returns>
    TInternalType GetInternalValue(TPropertyData propertyData, PropertyMappingContext context);

    /// <summary>
    /// Sets the internal value on a property data object.
    /// </summary>
    /// <param name="propertyData">The EPiServer property data object.</param>
    /// <param name="internalValue">The internal value to set.</param>
    void SetInternalValue(TPropertyData propertyData, TInternalType internalValue);
}

/// <summary>
/// Internal non-generic interface for property converters to enable polymorphic invocation
/// without reflection-based method calls.
/// </summary>
internal interface IPropertyConverter
{
    /// <summary>
    /// Converts an internal property value to public representation without knowing the generic types.
    /// </summary>
    /// <param name="internalValue">The internal property data object.</param>
    /// <param name="mappingContext">The property mapping context.</param>
    /// <returns>The public property value.</returns>
    object? ToPublic(PropertyData internalValue, PropertyMappingContext mappingContext);

    /// <summary>
    /// Converts a public value to internal representation and stores it in the property data.
    /// </summary>
    /// <param name="publicValue">The public property value.</param>
    /// <param name="property">The target internal property data object.</param>
    /// <param name="mappingContext">The property mapping context.</param>
    void ToInternal(object? publicValue, PropertyData property, PropertyMappingContext mappingContext);

    /// <summary>
    /// Converts an internal value to its public representation.
    /// </summary>
    /// <param name="internalValue">The internal value.</param>
    /// <param name="mappingContext">The property mapping context.</param>
    /// <returns>The public property value.</returns>
    object? ToPublic(object? internalValue, PropertyMappingContext mappingContext);

    /// <summary>
    /// Converts a public value to its internal representation.
    /// </summary>
    /// <param name="publicValue">The public property value.</param>
    /// <param name="mappingContext">The property mapping context.</param>
    /// <returns>The internal value.</returns>
    object? ToInternal(object? publicValue, PropertyMappingContext mappingContext);
}
