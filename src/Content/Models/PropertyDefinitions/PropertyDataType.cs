/*
 * Wraps a property type name in a value type that compares names case-insensitively and treats a
 * missing name and an empty one as equal. Strings become instances only through the explicit
 * conversion. When the name matches a predefined type, the conversion returns that predefined
 * instance, keeping its canonical spelling; otherwise it wraps the string unchanged. The
 * predefined instances are gathered into Values and ValueSet, which back GetValues and IsDefined.
 * ValueSet lookups rely on Equals and GetHashCode agreeing on that case-insensitive matching.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text.Json.Serialization;

namespace Dalnonix.Cms.Forms.Core.Content.Models.PropertyDefinitions;

/// <summary>
/// Represents a content type's property type as a value type.
/// </summary>
/// <remarks>
/// This type should be used instead of a plain string to strictly comply with the standards. 
/// </remarks>
internal readonly struct PropertyDataType
{
    /// <summary>
    /// Null for default(PropertyDataType), which is why Length, ToString, Equals and GetHashCode
    /// all guard for it.
    /// </summary>
    private readonly string _value;

    /// <summary>
    /// Initializes a new instance of the <see cref="PropertyDataType"/> struct.
    /// </summary>
    /// <param name="value">The value.</param>
    private PropertyDataType(string value)
    {
        _value = value;
    }

    /// <summary>
    /// Gets the length of PropertyDataType.
    /// </summary>
    [JsonIgnore]
    public int Length => _value?.Length ?? 0;

    /// <summary>
    /// Returns the string value of the PropertyDataType.
    /// </summary>
    public override string ToString()
    {
        // default(PropertyDataType) prints as an empty string instead of null.
        return _value ?? string.Empty;
    }

    /// <summary>
    /// Determines whether the specified object is equal to the PropertyDataType.
    /// </summary>
    public bool Equals(PropertyDataType other)
    {
        // Ordinal case-insensitive comparison makes integer and INTEGER equal. The second clause
        // makes a null name equal to an empty one, which string.Equals alone would treat as
        // different.
        return string.Equals(_value, other._value, StringComparison.OrdinalIgnoreCase)
               || string.IsNullOrEmpty(_value) && string.IsNullOrEmpty(other._value);
    }

    /// <summary>
    /// Determines whether the specified object is equal to the PropertyDataType.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public override bool Equals(object? obj)
    {
        // Values of any other type, including plain strings such as "integer", compare unequal.
        if (obj is PropertyDataType other)
        {
            return Equals(other);
        }

        return false;
    }

    /// <summary>
    /// Gets the hash code of PropertyDataType.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public override int GetHashCode()
    {
        // Null and empty both hash to 0, matching Equals, which treats them as equal. Any other
        // name hashes case-insensitively, so INTEGER and integer land in the same bucket.
        if (!string.IsNullOrEmpty(_value))
        {
            return _value.GetHashCode(StringComparison.OrdinalIgnoreCase);
        }

        return 0;
    }

    /// <summary>
    /// Explicitly converts a string to a PropertyDataType.
    /// </summary>
    public static explicit operator PropertyDataType(string value)
    {
        // Null is rejected here, but an empty string is accepted and yields a value equal to
        // default(PropertyDataType).
        ArgumentNullException.ThrowIfNull(value);

        var propertyDataType = new PropertyDataType(value);

        // For example, (PropertyDataType)"DATETIME" matches the predefined DateTime entry and
        // returns it, so ToString gives dateTime rather than DATETIME.
        if (ValueSet.TryGetValue(propertyDataType, out var definedValue))
        {
            return definedValue;
        }

        // Unknown names such as color are kept as given, and IsDefined returns false for them.
        return propertyDataType;
    }

    /// <summary>
    /// Determines whether two PropertyDataType objects are equal.
    /// </summary>
    public static bool operator ==(PropertyDataType left, PropertyDataType right)
    {
        return left.Equals(right);
    }

    /// <summary>
    /// Determines whether two PropertyDataType objects are not equal.
    /// </summary>
    public static bool operator !=(PropertyDataType left, PropertyDataType right)
    {
        return !left.Equals(right);
    }

    /// <summary>
    /// Retrieves a collection of all the property data types defined in the class.
    /// </summary>
    /// <returns>A collection of PropertyDataType objects.</returns>
    public static IEnumerable<PropertyDataType> GetValues()
    {
        // Yields the predefined types in declaration order, from String to Component.
        return Values;
    }

    /// <summary>
    /// Determines whether the specified value is defined in the collection of property data types.
    /// </summary>
    /// <param name="value">The value to check.</param>
    /// <returns>True if the value is defined, false otherwise.</returns>
    public static bool IsDefined(PropertyDataType value)
    {
        // A case-insensitive membership test. Default and empty-named values are never in the set.
        return ValueSet.Contains(value);
    }

    /// <summary>
    /// Gets the string property data type.
    /// </summary>
    public static PropertyDataType String { get; } = new PropertyDataType("string");

    /// <summary>
    /// Gets the URL property data type.
    /// </summary>
    public static PropertyDataType Url { get; } = new PropertyDataType("url");

    /// <summary>
    /// Gets the Boolean property data type.
    /// </summary>
    public static PropertyDataType Boolean { get; } = new PropertyDataType("boolean");

    /// <summary>
    /// Gets the integer property data type.
    /// </summary>
    public static PropertyDataType Integer { get; } = new PropertyDataType("integer");

    /// <summary>
    /// Gets the float property data type.
    /// </summary>
    public static PropertyDataType Float { get; } = new PropertyDataType("float");

    /// <summary>
    /// Gets the date/time property data type.
    /// </summary>
    public static PropertyDataType DateTime { get; } = new PropertyDataType("dateTime");

    /// <summary>
    /// Gets the content reference property data type.
    /// </summary>
    public static PropertyDataType ContentReference { get; } = new PropertyDataType("contentReference");

    /// <summary>
    /// Gets the content property data type.
    /// </summary>
    public static PropertyDataType Content { get; } = new PropertyDataType("content");

    /// <summary>
    /// Gets the binary property data type.
    /// </summary>
    public static PropertyDataType Binary { get; } = new PropertyDataType("binary");

    /// <summary>
    /// Gets the array property data type.
    /// </summary>
    public static PropertyDataType Array { get; } = new PropertyDataType("array");

    /// <summary>
    /// Gets the component property data type.
    /// </summary>
    public static PropertyDataType Component { get; } = new PropertyDataType("component");

    /// <summary>
    /// Static initializers run in textual order, so this array must stay below the properties it
    /// lists. Placed above them, it would capture default values instead.
    /// </summary>
    private static readonly PropertyDataType[] Values =
    [
        String,
        Url,
        Boolean,
        Integer,
        Float,
        DateTime,
        ContentReference,
        Content,
        Binary,
        Array,
        Component
    ];

    /// <summary>
    /// Built from Values, so it must follow it. The struct doesn't implement IEquatable, so
    /// HashSet's default comparer falls back to the overridden Equals(object) and GetHashCode,
    /// which keeps lookups case-insensitive.
    /// </summary>
    private static readonly HashSet<PropertyDataType> ValueSet = new(Values);
}
