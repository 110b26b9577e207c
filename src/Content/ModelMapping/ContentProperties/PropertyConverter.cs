/*
 * Base class for property converters: subclasses supply the two value conversions, and by default
 * the value is read from and written to PropertyData.Value. CastAndValidate turns a wrong public
 * type into an InvalidModelException that carries the property's key path. The explicit
 * non-generic members let callers use any converter through IPropertyConverter. Reading a property
 * runs GetInternalValue and then ToPublic, and writing runs CastAndValidate, ToInternal and then
 * SetInternalValue.
 */
using EPiServer.Core;

namespace Dalnonix.Cms.Forms.Core.Content.ModelMapping.ContentProperties;

internal abstract class PropertyConverter<TPropertyData, TInternalType, TPublicType> : IPropertyConverter<TPropertyData, TInternalType, TPublicType>
    where TPropertyData : PropertyData
{
    public abstract TPublicType ToPublic(TInternalType internalValue, PropertyMappingContext mappingContext);

    public abstract TInternalType ToInternal(TPublicType publicValue, PropertyMappingContext mappingContext);

    public virtual TInternalType GetInternalValue(TPropertyData propertyData, PropertyMappingContext context)
    {
        // A null Value unboxes to null for reference types but throws NullReferenceException for
        // value types, which is why the value-type converters override this.
        return (TInternalType)propertyData.Value!;
    }

    public virtual void SetInternalValue(TPropertyData propertyData, TInternalType internalValue)
    {
        propertyData.Value = internalValue;
    }

    protected TPublicType? CastAndValidate(PropertyMappingContext context, object? value)
    {
        return CastAndValidate<TPublicType>(context, value);
    }

    protected T? CastAndValidate<T>(PropertyMappingContext context, object? value)
    {
        // A null value never matches the pattern, so null always throws, with an empty actual type
        // in the message; for example, a string given where a double is expected reports
        // 'System.Double' against 'System.String'.
        if (value is T publicValue)
        {
            return publicValue;
        }
        throw new InvalidModelException($"Property '{context.Key}' is expected to be type '{typeof(T)}' but was '{value?.GetType()}'", context.Key);
    }

    #region IPropertyConverter implementations
    // Direct implementation to avoid reflection overhead.
    // These methods are called frequently during content mapping, so direct invocation is more efficient.

    object? IPropertyConverter.ToPublic(PropertyData internalValue, PropertyMappingContext mappingContext)
    {
        return ToPublic(GetInternalValue((TPropertyData)internalValue, mappingContext), mappingContext);
    }

    void IPropertyConverter.ToInternal(object? publicValue, PropertyData property, PropertyMappingContext mappingContext)
    {
        // The property is written only after validation and conversion succeed, so a failure
        // leaves it unchanged.
        SetInternalValue((TPropertyData)property, ToInternal(CastAndValidate(mappingContext, publicValue), mappingContext));
    }

    object? IPropertyConverter.ToPublic(object? internalValue, PropertyMappingContext mappingContext)
    {
        // These two overloads cast directly without CastAndValidate, so a type mismatch surfaces
        // as InvalidCastException rather than a model error.
        return ToPublic((TInternalType)internalValue!, mappingContext);
    }

    object? IPropertyConverter.ToInternal(object? publicValue, PropertyMappingContext mappingContext)
    {
        return ToInternal((TPublicType)publicValue!, mappingContext);
    }
    #endregion
}
