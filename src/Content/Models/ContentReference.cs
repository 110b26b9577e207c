using Dalnonix.Cms.Forms.Core.Content.Models.DataAnnotations;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace Dalnonix.Cms.Forms.Core.Content.Models;
/// <summary>
/// Specifies a unique reference to a CMS content object, based on its globally unique identifier (<see cref="Key"/>) and eventual
/// identifiers for variants like localizations and versions.
/// </summary>
internal sealed record ContentReference : IEquatable<ContentReference>
{
    /// <summary>
    /// The CMS specific scheme.
    /// </summary>
    private const string CmsContentScheme = "cms://content";
    /// <summary>
    /// The URL query parameter for content version.
    /// </summary>
    public const string VersionQueryParameter = "ver";
    /// <summary>
    /// The URL query parameter for content locale.
    /// </summary>
    public const string LocaleQueryParameter = "loc";

    /// <summary>
    /// None of the three fields is ever null, because both the constructor and the init setters
    /// throw on null; IsEmpty relies on this when it reads _key.Length directly.
    /// </summary>
    private readonly string _key;
    private readonly string _locale;
    private readonly string _version;

    /// <summary>
    /// A <see cref="ContentReference"/> that representes an empty or null reference.
    /// </summary>
    public static readonly ContentReference Empty = new();

    /// <summary>
    /// Creates a new instance of that represents an empty <see cref="Empty"/>.
    /// </summary>
    public ContentReference() : this(string.Empty, string.Empty, string.Empty)
    {
    }

    /// <summary>
    /// Creates a new unique reference based on the specified id.
    /// </summary>
    /// <param name="key">The unique <see cref="Key"/> as a Universal Unique Identifier (UUID or GUID).</param>
    public ContentReference(string key) : this(key, string.Empty, string.Empty)
    {
    }

    /// <summary>
    /// Creates a new unique reference based on the specified id and locale.
    /// </summary>
    /// <param name="key">The unique <see cref="Key"/> as a Universal Unique Identifier (UUID or GUID).</param>
    /// <param name="locale">The <see cref="Locale"/>.</param>
    public ContentReference(string key, string locale) : this(key, locale, string.Empty)
    {
    }

    /// <summary>
    /// Creates a new unique reference including version information.
    /// </summary>
    /// <param name="key">The unique <see cref="Key"/> as a Universal Unique Identifier (UUID or GUID).</param>
    /// <param name="locale">The <see cref="Locale"/>.</param>
    /// <param name="version">The <see cref="Version"/>.</param>
    public ContentReference(string key, string locale, string version)
    {
        // The shorter constructors and Empty pass string.Empty for absent parts, since null is
        // rejected here.
        _key = key ?? throw new ArgumentNullException(nameof(key));
        _locale = locale ?? throw new ArgumentNullException(nameof(locale));
        _version = version ?? throw new ArgumentNullException(nameof(version));
    }

    /// <summary>
    /// Gets the content key.
    /// </summary>
    /// <value>
    /// The key, which is by default a Universal Unique Identifier (UUID or GUID).
    /// </value>
    [ContentKey]
    public string Key { get => _key; init => _key = value ?? throw new ArgumentNullException(nameof(value)); }

    /// <summary>
    /// Gets or sets the language locale for a specific content variation.
    /// </summary>
    /// <value>
    /// A language locale, based on ISO 639-1, as a string or <c>null</c> if default/no locale.
    /// </value>
    [Locale]
    public string Locale { get => _locale; init => _locale = value ?? throw new ArgumentNullException(nameof(value)); }

    /// <summary>
    /// Gets the version identifier for a specific content variation.
    /// <para>
    /// The version identifier needs to same across languages to
    /// avoid an inconsistency. A user accessing the content across
    /// languages once a new version gets accessed will reset the
    /// language, so must be validated by the consumer.
    /// </para>
    /// </summary>
    /// <value>
    /// A version identifier as a string or <c>null</c> if default/last version in each language.
    /// </value>
    public string Version { get => _version; init => _version = value ?? throw new ArgumentNullException(nameof(value)); }

    /// <summary>
    /// Determines whether the specified object is equal to the current reference.
    /// </summary>
    /// <param name="other">The object to compare with the current reference.</param>
    /// <returns><c>true</c> if the specified object is equal to the current reference; otherwise, <c>false</c>.</returns>
    public bool Equals(ContentReference? other) => ContentReferenceComparer.Default.Equals(this, other);

    /// <summary>
    /// Determines whether the specified object is equal to the current reference.
    /// </summary>
    /// <param name="other">The object to compare with the current reference.</param>
    /// <returns><c>true</c> if the specified object is equal to the current reference; otherwise, <c>false</c>.</returns>
    public bool Equals(ContentReference? other, bool ignoreVersion = false, bool ignoreLocale = false)
    {
        // Both flags set means only the key is compared. A plain Equals(other) call binds to the
        // one-argument overload instead, because C# prefers a candidate that needs no default
        // arguments filled in.
        if (ignoreVersion && ignoreLocale)
        {
            return ContentReferenceComparer.KeyOnly.Equals(this, other);
        }
        else if (ignoreVersion)
        {
            return ContentReferenceComparer.IgnoreVersion.Equals(this, other);
        }
        else if (ignoreLocale)
        {
            return ContentReferenceComparer.IgnoreLocale.Equals(this, other);
        }

        // With neither flag set, this gives the same result as the one-argument Equals, which the
        // record's == and != also use.
        return ContentReferenceComparer.Default.Equals(this, other);
    }

    /// <summary>
    /// Returns a hash code for current reference.
    /// </summary>
    /// <returns>A 32-bit signed integer hash code.</returns>
    /// <remarks>
    /// The Default comparer hashes as it compares, as Equals does, so two references equal there
    /// (same key and locale in any case, identical version) get the same hash; for example, keys
    /// "ABC" and "abc" hash alike.
    /// </remarks>
    public override int GetHashCode() => ContentReferenceComparer.Default.GetHashCode(this);

    /// <summary>
    /// Returns the reference as a URI formatted string.
    /// </summary>
    /// <returns>A content URI formatted string (e.g. <c>cms://content/bfa8e278c99f4bbeb35bf47c25b04185?ver=9</c>).</returns>
    public override string ToString()
    {
        // A non present reference
        if (IsEmpty())
        {
            // Only the key decides emptiness, so a reference with an empty key formats to an empty
            // string even when it has a locale or version.
            return string.Empty;
        }

        // Version variation
        if (HasVersion())
        {
            if (!HasLocale())
            {
                return string.Concat(CmsContentScheme, "/", Key, "?", VersionQueryParameter, "=", Version);
            }

            return string.Concat(CmsContentScheme, "/", Key, "?", LocaleQueryParameter, "=", Locale, "&", VersionQueryParameter, "=", Version);
        }

        // Locale variation
        if (!HasLocale())
        {
            return string.Concat(CmsContentScheme, "/", Key);
        }

        return string.Concat(CmsContentScheme, "/", Key, "?", LocaleQueryParameter, "=", Locale);
    }

    /// <summary>
    /// Returns <c>true</c> if the reference contains information about version.
    /// </summary>
    /// <returns><c>true</c> if the reference contains information about version; otherwise, <c>false</c>.</returns>
    public bool HasVersion() => !string.IsNullOrEmpty(Version);

    /// <summary>
    /// Returns <c>true</c> if the reference contains information about locale.
    /// </summary>
    /// <returns><c>true</c> if the reference contains information about locale; otherwise, <c>false</c>.</returns>
    public bool HasLocale() => !string.IsNullOrEmpty(Locale);

    /// <summary>
    /// Returns <c>true</c> if the is not a reference to something. Empty will not be acceptable in requests etc.
    /// </summary>
    /// <returns><c>true</c> if the the reference is an empty reference; otherwise, <c>false</c>.</returns>
    public bool IsEmpty() => _key.Length == 0;

    /// <summary>
    /// Determines whether (this) <see cref="ContentReference" /> instance is a null or empty reference (<see cref="Empty"/>).
    /// </summary>
    /// <param name="reference">The reference.</param>
    /// <returns><c>true</c> if the is a null or empty reference; otherwise, <c>false</c>.</returns>
    public static bool IsNullOrEmpty(ContentReference? reference) => reference is null || reference.IsEmpty();

    /// <summary>
    /// Converts the reference as a URI formatted string representation to its <see cref="ContentReference"/> structure.
    /// </summary>
    /// <param name="value">A content URI formatted string.</param>
    /// <param name="result">A content reference structure that will contain the parsed value.</param>
    /// <returns><c>true</c> if the reference was converted successfully; otherwise, <c>false</c>.</returns>
    public static bool TryParse(string? value, [MaybeNullWhen(false)] out ContentReference result)
    {
        // This is assigned first so that every false return leaves result null, which matches the
        // MaybeNullWhen(false) contract.
        result = null;

        // Empty/null
        if (string.IsNullOrEmpty(value))
        {
            // Null or empty input counts as success and yields the shared Empty instance, so Parse
            // never throws for it.
            result = Empty;

            return true;
        }

        // Try parse as URI
        if (Uri.TryCreate(value, UriKind.Absolute, out var uri) && uri.IsContentFormatted())
        {
            var contentKey = RemoveTrailingSlash(uri.Segments[1]);

            // Invalid guid/id
            if (!ContentKey.IsValid(contentKey))
            {
                // ContentKey.IsValid decides the key format, and on failure result stays null.
                return false;
            }

            // Query string exists containing locale or version
            if (uri.Query.Length > 0)
            {
                // uri.Query keeps its leading "?", which ParseQueryString skips. Values come back
                // URL-decoded, a missing parameter reads as null and becomes string.Empty below,
                // and a repeated parameter such as ver=1&ver=2 comes back joined as "1,2".
                var query = System.Web.HttpUtility.ParseQueryString(uri.Query);

                // Only loc and ver are read, so any other query parameter is ignored.
                result = new(contentKey, query[LocaleQueryParameter] ?? string.Empty, query[VersionQueryParameter] ?? string.Empty);

                return true;
            }

            // Just content reference (current version/locale based on context)
            result = new(contentKey);

            return true;
        }

        // Relative strings, other schemes or authorities, and extra path segments all end here
        // with result still null.
        return false;
    }

    /// <summary>
    /// Converts the reference as a URI formatted string representation to its <see cref="ContentReference"/> structure.
    /// </summary>
    /// <param name="value">A content URI formatted string.</param>
    /// <returns>The content reference structure that contains the parsed value.</returns>
    /// <exception cref="FormatException">When the reference could not be parsed.</exception>
    public static ContentReference Parse(string? value)
    {
        // Because this delegates to TryParse, null or empty input returns Empty instead of
        // throwing.
        if (!TryParse(value, out var result))
        {
            throw new FormatException($"The provided string '{value}' does not represent a valid content reference.");
        }

        return result;
    }

    /// <summary>
    /// Throws an exception if the specified reference is invalid.
    /// </summary>
    /// <param name="reference">The reference.</param>
    /// <param name="paramName">The name of the parameter.</param>
    /// <exception cref="ArgumentException">When the reference is invalid.</exception>
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public static void ThrowIfInvalid(ContentReference reference, [CallerArgumentExpression(nameof(reference))] string? paramName = null)
    {
        // Only the key is checked, not the locale or version. paramName is filled in by the
        // compiler from the caller's argument expression, so the exception names the caller's
        // variable.
        if (!ContentKey.IsValid(reference.Key))
        {
            throw new ArgumentException("The reference currently only keys in UUID (32-bit HEX) format.", paramName);
        }
    }

    /// <summary>
    /// Removes the slash on content URL's if there is any. 
    /// <para>
    /// IE: cms://content/308fd6a051204a37a5557aeb92b89c27/
    /// IE: cms://content/308fd6a051204a37a5557aeb92b89c27?loc=nb-NO/
    /// </para>
    /// </summary>
    private static string RemoveTrailingSlash(string segment)
    {
        var length = segment.Length;
        // Strings of length 0 or 1 come back unchanged, so a lone "/" is kept; otherwise exactly
        // one trailing slash is removed, turning "K/" into "K".
        if ((length <= 1) || (segment[length - 1] != '/')) return segment;

        return segment[..(length - 1)];
    }
}
