/*
 * Generates, checks, parses and formats content keys, which are GUIDs written in the "N" form of
 * 32 hexadecimal digits without dashes or braces. All methods share the Format constant, so a key
 * from New or FormatAsKey passes IsValid and TryParseToGuid, and Equals compares keys without
 * regard to case.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

namespace Dalnonix.Cms.Forms.Core.Content;

/// <summary>
/// Contains methods to aid with parsing and comparison of content keys.
/// </summary>
internal static class ContentKey
{
    /// <summary>
    /// Gets an ID to be used as a content key, in the form of a compact GUID. Format exactly 32 alphanumeric characters with no separator chars.
    /// </summary>
    /// <returns>A ContentKey</returns>
    /// <remarks> This is the generator used for Guids in a ContentKey.
    /// It allows generation of GUIDs without the dashes and braces to save string space.
    /// </remarks>
    public static string New() => Guid.NewGuid().ToString(Format);

    /// <summary>
    /// Determines whether the specified string is a valid <see cref="Dalnonix.Cms.Forms.Core.Content.ContentKey"/>.
    /// </summary>
    /// <param name="key">The key to check.</param>
    /// <returns><c>true</c> if the key is valid, otherwise <c>false</c>.</returns>
    public static bool IsValid([NotNullWhen(true)] string? key)
    {
        // The empty GUID is rejected even though it parses, and a dashed 36-character key fails
        // the length check before any parsing happens.
        return key is not null && key.Length == 32 && Guid.TryParseExact(key, Format, out var guid) && guid != Guid.Empty;
    }

    /// <summary>
    /// Parses a content key into a GUID.
    /// </summary>
    /// <param name="key">The key to parse.</param>
    /// <param name="result">When successfully parsed, contains the equivalent GUID.</param>
    /// <returns><c>true</c> if successfully parsed, otherwise <c>false</c>.</returns>
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public static bool TryParseToGuid(string key, out Guid result)
    {
        // Unlike IsValid there is no separate length check, but the exact "N" parse already
        // demands 32 digits; the empty GUID again yields false.
        return Guid.TryParseExact(key, Format, out result) && result != Guid.Empty;
    }

    /// <summary>
    /// Formats a <see cref="Guid"/> as the equivalent Content Key.
    /// </summary>
    /// <param name="keyGuid">Any valid <see cref="Guid"/>.</param>
    /// <returns>The GUID in the string format equivalent of a content key, or <see cref="String.Empty"/> if the supplied GUID is <see cref="Guid.Empty"/>.</returns>
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public static string FormatAsKey(this Guid keyGuid)
    {
        // Returns an empty string for the empty GUID, which TryParseToGuid and IsValid both
        // reject, so formatting and then parsing round-trips only non-empty GUIDs.
        return keyGuid == Guid.Empty
            ? string.Empty
            : keyGuid.ToString(Format);
    }

    /// <summary>
    /// Determines whether two specified instances of <see cref="T:Dalnonix.Cms.Forms.Core.Content.ContentKey"/> are equal.
    /// </summary>
    /// <param name="keyA">The first <see cref="T:Dalnonix.Cms.Forms.Core.Content.ContentKey"/> to compare.</param>
    /// <param name="keyB">The second <see cref="T:Dalnonix.Cms.Forms.Core.Content.ContentKey"/> to compare.</param>
    /// <returns><c>true</c> if <paramref name="keyA"/> and <paramref name="keyB"/> contain the same value; otherwise, <c>false</c>.</returns>
    public static bool Equals(string? keyA, string? keyB)
    {
        // Case is ignored because GUID parsing accepts upper-case hex digits while ToString emits
        // lower-case, so two keys for the same GUID match in either case; two nulls are equal.
        return StringComparer.OrdinalIgnoreCase.Equals(keyA, keyB);
    }

    private const string Format = "N";
}
