/*
 * Turns a declared property type description into a property definition in two parallel ways. One
 * method returns the class of the definition so a model binder can create it, and the other builds
 * a ready instance. Both read the type name without regard to case and send "array" to a second
 * lookup on the item type. Anything unrecognised falls back to generic definitions that keep the
 * raw type names. The two mappings must stay in step, because a type added to only one of them
 * would be bound as one class and created as another.
 */
namespace Dalnonix.Cms.Forms.Core.Content.Models;

internal static class ContentTypePropertyFactory
{
    /// <summary>
    /// Gets the Type Property for model binding.
    /// </summary>
    /// <param name="typeInfo">The property type info.</param>
    /// <returns>The property type.</returns>
    public static Type GetPropertyType(PropertyTypeInfo typeInfo)
    {
        // The type is turned into lower-case text with the invariant culture, so "Integer",
        // "INTEGER" and "integer" all match the same arm, whatever the current culture. For
        // example, Type "Array" with ItemType "Url" gives UrlListProperty. Type "Array" with an
        // unrecognised ItemType gives GenericListProperty, and any other unrecognised Type gives
        // GenericProperty.
        return typeInfo.Type.ToString().ToLowerInvariant() switch
        {
            "binary" => typeof(PropertyDefinitions.BinaryProperty),
            "boolean" => typeof(PropertyDefinitions.BooleanProperty),
            "contentreference" => typeof(PropertyDefinitions.ContentReferenceProperty),
            "content" => typeof(PropertyDefinitions.ContentProperty),
            "datetime" => typeof(PropertyDefinitions.DateTimeProperty),
            "float" => typeof(PropertyDefinitions.FloatProperty),
            "integer" => typeof(PropertyDefinitions.IntegerProperty),
            "string" => typeof(PropertyDefinitions.StringProperty),
            "url" => typeof(PropertyDefinitions.UrlProperty),
            "component" => typeof(PropertyDefinitions.ComponentProperty),
            "array" => typeInfo.ItemType.ToString().ToLowerInvariant() switch
            {
                "binary" => typeof(PropertyDefinitions.BinaryListProperty),
                "boolean" => typeof(PropertyDefinitions.BooleanListProperty),
                "contentreference" => typeof(PropertyDefinitions.ContentReferenceListProperty),
                "content" => typeof(PropertyDefinitions.ContentListProperty),
                "datetime" => typeof(PropertyDefinitions.DateTimeListProperty),
                "float" => typeof(PropertyDefinitions.FloatListProperty),
                "integer" => typeof(PropertyDefinitions.IntegerListProperty),
                "string" => typeof(PropertyDefinitions.StringListProperty),
                "url" => typeof(PropertyDefinitions.UrlListProperty),
                "component" => typeof(PropertyDefinitions.ComponentListProperty),
                _ => typeof(PropertyDefinitions.GenericListProperty),
            },
            _ => typeof(PropertyDefinitions.GenericProperty),
        };
    }

    /// <summary>
    /// Creates a new instance of a <see cref="ContentTypeProperty"/> from the specified property type info.
    /// </summary>
    /// <param name="typeInfo">The property type info.</param>
    /// <returns>A new <see cref="ContentTypeProperty"/> instance.</returns>
    public static PropertyDefinitions.ContentTypeProperty CreateContentTypeProperty(PropertyTypeInfo typeInfo)
    {
        // Component definitions receive the content type key, and a null key is replaced by an
        // empty string because their constructors reject null. Generic definitions receive the
        // original Type or ItemType together with the matching content type, so unknown types are
        // carried through rather than lost. The arms are in a different order from GetPropertyType
        // but cover the same names.
        return typeInfo.Type.ToString().ToLowerInvariant() switch
        {
            "string" => new PropertyDefinitions.StringProperty(),
            "boolean" => new PropertyDefinitions.BooleanProperty(),
            "integer" => new PropertyDefinitions.IntegerProperty(),
            "datetime" => new PropertyDefinitions.DateTimeProperty(),
            "float" => new PropertyDefinitions.FloatProperty(),
            "binary" => new PropertyDefinitions.BinaryProperty(),
            "contentreference" => new PropertyDefinitions.ContentReferenceProperty(),
            "content" => new PropertyDefinitions.ContentProperty(),
            "url" => new PropertyDefinitions.UrlProperty(),
            "component" => new PropertyDefinitions.ComponentProperty(typeInfo.ContentType ?? ""),
            "array" => typeInfo.ItemType.ToString().ToLowerInvariant() switch
            {
                "binary" => new PropertyDefinitions.BinaryListProperty(),
                "boolean" => new PropertyDefinitions.BooleanListProperty(),
                "string" => new PropertyDefinitions.StringListProperty(),
                "integer" => new PropertyDefinitions.IntegerListProperty(),
                "datetime" => new PropertyDefinitions.DateTimeListProperty(),
                "float" => new PropertyDefinitions.FloatListProperty(),
                "contentreference" => new PropertyDefinitions.ContentReferenceListProperty(),
                "content" => new PropertyDefinitions.ContentListProperty(),
                "url" => new PropertyDefinitions.UrlListProperty(),
                "component" => new PropertyDefinitions.ComponentListProperty(typeInfo.ItemContentType ?? ""),
                _ => new PropertyDefinitions.GenericListProperty(typeInfo.ItemType, typeInfo.ItemContentType),
            },
            _ => new PropertyDefinitions.GenericProperty(typeInfo.Type, typeInfo.ContentType),
        };
    }
}
