/*
 * A string-backed value type for a locale's status, with the predefined values Draft and
 * Published. Equality and hashing ignore case and treat null and empty text alike. Converting from
 * a string reuses a predefined instance when the text matches one, and IsDefined tells the
 * predefined values apart from any other text.
 */
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Text.Json.Serialization;

namespace Dalnonix.Cms.Forms.Core.Content.Models;

internal readonly struct LocaleStatus
{
    private readonly string _value;

    public static LocaleStatus Draft { get; } = new LocaleStatus("draft");

    public static LocaleStatus Published { get; } = new LocaleStatus("published");

    /// <summary>
    /// These fields must stay below Draft and Published, because static initializers run in
    /// declaration order; moved above them, the array would hold default values.
    /// </summary>
    private static readonly LocaleStatus[] Values = [Draft, Published];
    private static readonly HashSet<LocaleStatus> ValueSet = [.. Values];

    private LocaleStatus(string value)
    {
        _value = value;
    }

    /// <summary>
    /// A default instance has a null value, so its Length is 0 and ToString returns an empty
    /// string.
    /// </summary>
    [JsonIgnore]
    public int Length => _value?.Length ?? 0;

    /// <inheritdoc />
    public override string ToString()
    {
        return _value ?? string.Empty;
    }

    /// <inheritdoc />
    public bool Equals(LocaleStatus other)
    {
        return string.Equals(_value, other._value, StringComparison.OrdinalIgnoreCase)
            || (string.IsNullOrEmpty(_value) && string.IsNullOrEmpty(other._value));
    }

    /// <inheritdoc />
    [EditorBrowsable(EditorBrowsableState.Never)]
    public override bool Equals([NotNullWhen(true)] object? obj)
    {
        return (obj is LocaleStatus status) && Equals(status);
    }

    /// <inheritdoc />
    [EditorBrowsable(EditorBrowsableState.Never)]
    public override int GetHashCode()
    {
        if (!string.IsNullOrEmpty(_value))
            return _value.GetHashCode(StringComparison.OrdinalIgnoreCase);
        return 0;
    }

    public static explicit operator LocaleStatus(string value)
    {
        ArgumentNullException.ThrowIfNull(value);

        // Return an existing value if possible, to prevent creating plenty of instances of the same value.
        LocaleStatus localeStatus = new LocaleStatus(value);
        // For example, "PUBLISHED" matches Published and returns that instance, so ToString gives
        // "published". Unknown text such as "archived" keeps its own spelling and is not defined.
        return ValueSet.TryGetValue(localeStatus, out LocaleStatus existing) ? existing : localeStatus;
    }

    public static bool operator ==(LocaleStatus left, LocaleStatus right)
    {
        return left.Equals(right);
    }

    public static bool operator !=(LocaleStatus left, LocaleStatus right)
    {
        return !left.Equals(right);
    }

    public static IEnumerable<LocaleStatus> GetValues()
    {
        return Values;
    }

    public static bool IsDefined(LocaleStatus value)
    {
        return ValueSet.Contains(value);
    }
}
