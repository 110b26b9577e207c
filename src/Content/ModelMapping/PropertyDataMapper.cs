/*
 * Routes property values between platform property data and public values through converters
 * chosen by PropertyConverterResolver. Outgoing values get a context keyed "properties." plus the
 * property name, and that context carries this mapper so converters for nested values can call
 * back into it. Incoming null or empty values clear the property instead of reaching a converter.
 * Converter failures are rewrapped as InvalidModelException carrying the context key.
 */
using EPiServer.SpecializedProperties;
using Dalnonix.Cms.Forms.Core.Content.ModelMapping.ContentProperties;

namespace Dalnonix.Cms.Forms.Core.Content.ModelMapping;

internal sealed class PropertyDataMapper
{
    private readonly PropertyConverterResolver _propertyConverterResolver;

    public PropertyDataMapper(PropertyConverterResolver propertyConverterResolver)
    {
        _propertyConverterResolver = propertyConverterResolver;
    }

    public object? MapToPublic(EPiServer.Core.PropertyData property, string currentLanguage)
    {
        if (property.IsNull)
        {
            return null;
        }

        var context = new PropertyMappingContext("properties." + property.Name, currentLanguage, SkipValidation: true, CurrentProperty: property, PropertyDataMapper: this);
        return Resolve(property).ToPublic(property, context);
    }

    public void MapToInternal(object? publicValue, EPiServer.Core.PropertyData internalProperty, PropertyMappingContext context)
    {
        // A reference counts as empty by its own check, and a component counts as empty when every
        // one of its property values is null. Both are cleared rather than converted.
        if (publicValue == null || IsEmpty(publicValue))
        {
            // [PERF] We have to avoid converting property.Value to IContent.Property[string.Empty]
            // (where property is PropertyData from the loaded WritablePropertyCollection) 
            // because it leads to triggering property enumeration of all the unloaded properties
            // and expensive loading of all these unloaded properties. 
            ClearProperty(internalProperty);
            return;
        }
        // InvalidModelException passes through untouched, so it keeps its own key. Any other
        // exception is kept as the inner exception of the wrapper.
        try
        {
            Resolve(internalProperty).ToInternal(publicValue, internalProperty, context);
        }
        catch (Exception ex) when (ex is not InvalidModelException)
        {
            // Wrap unknown errors in the "InvalidModelException" which can be "formatted" by consumer.
            throw new InvalidModelException(ex.Message, context.Key, innerException: ex);
        }
    }

    public IPropertyConverter ResolveValueConverter(Type valueType)
    {
        return _propertyConverterResolver.ResolveValueConverter(valueType);
    }

    public IPropertyConverter Resolve(EPiServer.Core.PropertyData property)
    {
        return _propertyConverterResolver.Resolve(property);
    }

    private bool IsEmpty(object? publicValue)
    {
        // Check ugly for ContentReference, but not many options as content reference could also be "EmptyReference"
        if (publicValue is Models.ContentReference publicContentReference)
        {
            return publicContentReference.IsEmpty();
        }
        if (publicValue is Models.IContentData component)
        {
            return !component.Properties.Any(entry => entry.Value != null);
        }
        return false;
    }

    /// <summary>
    /// Blocks are cleared leaf by leaf through their child properties. Each cleared leaf is also
    /// marked IsModified, so it counts as changed even though its value is now empty.
    /// </summary>
    public void ClearProperty(EPiServer.Core.PropertyData property)
    {
        if (property is IPropertyBlock propertyBlock)
        {
            foreach (var childProperty in propertyBlock.Property)
            {
                ClearProperty(childProperty);
            }
        }
        else
        {
            property.Clear();
            property.IsModified = true;
        }
    }
}
