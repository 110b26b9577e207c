/*
 * A string-backed value type for the workflow status of a content version, with seven predefined
 * values from draft to inReview. Comparisons ignore case and treat null and empty text alike, and
 * GetHashCode gives 0 for both so hashing agrees with Equals. Converting from a string returns the
 * matching predefined instance when there is one, and IsDefined separates those from arbitrary
 * text.
 */
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Text.Json.Serialization;

namespace Dalnonix.Cms.Forms.Core.Content.Models;

/// <summary>
/// Represents a status in the publishing workflow for a content item.
/// </summary>
internal readonly struct VersionStatus
{
    private readonly string _value;

    public static VersionStatus Draft { get; } = new VersionStatus("draft");

    public static VersionStatus Ready { get; } = new VersionStatus("ready");

    public static VersionStatus Published { get; } = new VersionStatus("published");

    public static VersionStatus PreviouslyPublished { get; } = new VersionStatus("previous");

    public static VersionStatus Scheduled { get; } = new VersionStatus("scheduled");

    public static VersionStatus Rejected { get; } = new VersionStatus("rejected");

    public static VersionStatus InReview { get; } = new VersionStatus("inReview");

    /// <summary>
    /// These are declared after the status properties so that static initialization, which runs in
    /// textual order, has already created them.
    /// </summary>
    private static readonly VersionStatus[] Values = [Draft, Ready, Published, PreviouslyPublished, Scheduled, Rejected, InReview];
    private static readonly HashSet<VersionStatus> ValueSet = new HashSet<VersionStatus>(Values);

    private VersionStatus(string value)
    {
        _value = value;
    }

    /// <summary>
    /// A default instance has a null value. It reports Length 0, its ToString is empty, and it
    /// equals an instance made from an empty string.
    /// </summary>
    [JsonIgnore]
    public int Length => _value?.Length ?? 0;

    /// <inheritdoc />
    public override string ToString()
    {
        return _value ?? string.Empty;
    }

    /// <inheritdoc />
    public bool Equals(VersionStatus other)
    {
        return string.Equals(_value, other._value, StringComparison.OrdinalIgnoreCase)
            || (string.IsNullOrEmpty(_value) && string.IsNullOrEmpty(other._value));
    }

    /// <inheritdoc />
    [EditorBrowsable(EditorBrowsableState.Never)]
    public override bool Equals([NotNullWhen(true)] object? obj)
    {
        return (obj is VersionStatus status) && Equals(status);
    }

    /// <inheritdoc />
    [EditorBrowsable(EditorBrowsableState.Never)]
    public override int GetHashCode()
    {
        if (!string.IsNullOrEmpty(_value))
            return _value.GetHashCode(StringComparison.OrdinalIgnoreCase);
        return 0;
    }

    public static explicit operator VersionStatus(string value)
    {
        ArgumentNullException.ThrowIfNull(value);

        // Return an existing value if possible, to prevent creating plenty of instances of the same value.
        VersionStatus publishingStatus = new VersionStatus(value);
        // Example: "inreview" matches InReview ignoring case and returns that instance, so
        // ToString gives "inReview". A null string throws before this lookup.
        return ValueSet.TryGetValue(publishingStatus, out VersionStatus existing) ? existing : publishingStatus;
    }

    public static bool operator ==(VersionStatus left, VersionStatus right)
    {
        return left.Equals(right);
    }

    public static bool operator !=(VersionStatus left, VersionStatus right)
    {
        return !left.Equals(right);
    }

    public static IEnumerable<VersionStatus> GetValues()
    {
        return Values;
    }

    public static bool IsDefined(VersionStatus value)
    {
        return ValueSet.Contains(value);
    }
}
