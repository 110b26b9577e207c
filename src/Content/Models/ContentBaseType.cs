/*
 * Represents a content base type as a case-insensitive string value with six predefined instances.
 * Casting a string returns the predefined instance when the text matches one ignoring case, and
 * IsDefined and GetValues use the same six. A default instance holds no string and behaves as
 * empty.
 */
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Text.Json.Serialization;

namespace Dalnonix.Cms.Forms.Core.Content.Models;

/// <summary>
/// Represents logical base types of content items.
/// </summary>
internal readonly struct ContentBaseType : IEquatable<ContentBaseType>
{
    private ContentBaseType(string value)
    {
        _value = value;
    }

    public static ContentBaseType Page { get; } = new(value: "page");

    public static ContentBaseType Component { get; } = new(value: "component");

    public static ContentBaseType Media { get; } = new(value: "media");

    public static ContentBaseType Image { get; } = new(value: "image");

    public static ContentBaseType Video { get; } = new(value: "video");

    public static ContentBaseType Folder { get; } = new(value: "folder");

    /// <summary>
    /// Zero for a default instance, which holds a null value.
    /// </summary>
    [JsonIgnore]
    public int Length => _value?.Length ?? 0;

    public override string ToString() => _value ?? string.Empty;

    /// <summary>
    /// Returns a value indicating whether this instance is equal to a specified object.
    /// </summary>
    public bool Equals(ContentBaseType other) => StringComparer.OrdinalIgnoreCase.Equals(_value, other._value) || string.IsNullOrEmpty(_value) && string.IsNullOrEmpty(other._value);

    /// <summary>Returns a value indicating whether this instance is equal to a specified object.</summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public override bool Equals([NotNullWhen(true)] object? obj) => obj is ContentBaseType other && Equals(other);

    /// <summary>Returns the hash code for this instance.</summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public override int GetHashCode() => string.IsNullOrEmpty(_value) is false
        ? _value.GetHashCode(StringComparison.OrdinalIgnoreCase)
        : 0;

    public static explicit operator ContentBaseType(string value)
    {
        ArgumentNullException.ThrowIfNull(value);

        var newValue = new ContentBaseType(value);
        // Casting "PAGE" returns the Page instance, whose ToString gives "page"; an unknown string
        // such as "form" is kept exactly as written.
        if (ValueSet.TryGetValue(newValue, out ContentBaseType knownValue))
            return knownValue;

        return newValue;
    }

    /// <summary>
    /// Equality ignores case and treats a default instance and an empty string as equal, matching
    /// GetHashCode, which returns 0 for both.
    /// </summary>
    public static bool operator ==(ContentBaseType left, ContentBaseType right) => left.Equals(right);

    public static bool operator !=(ContentBaseType left, ContentBaseType right) => !left.Equals(right);

    public static IEnumerable<ContentBaseType> GetValues() => Values;

    public static bool IsDefined(ContentBaseType value) => ValueSet.Contains(value);

    private readonly string? _value;

    /// <summary>
    /// Static initializers run in textual order, so the six properties above are set before this
    /// array reads them; moving it above them would fill it with default instances.
    /// </summary>
    private static readonly ContentBaseType[] Values =
    [
        Page,
        Component,
        Media,
        Image,
        Video,
        Folder
    ];

    private static readonly HashSet<ContentBaseType> ValueSet = new(Values);
}
