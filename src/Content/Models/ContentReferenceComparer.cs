/*
 * Provides the four shared equality comparers that ContentReference.Equals chooses between. All
 * four are built from one private Comparer whose two flags switch off the version or the locale
 * check. Keys and locales match ignoring case, and versions must match exactly.
 */
using System.Diagnostics.CodeAnalysis;

namespace Dalnonix.Cms.Forms.Core.Content.Models;

/// <summary>
/// Specialized comparer for content references, ensures consistency in comparison throughout.
/// </summary>
internal static class ContentReferenceComparer
{
    /// <summary>
    /// Gets as specialized comparer that compares on id only.
    /// </summary>
    public static readonly IEqualityComparer<ContentReference> KeyOnly = new Comparer(true, true);
    /// <summary>
    /// Gets as specialized comparer that compares on id and version.
    /// </summary>
    public static readonly IEqualityComparer<ContentReference> IgnoreLocale = new Comparer(false, true);
    /// <summary>
    /// Gets as specialized comparer that compares on id and locale.
    /// </summary>
    public static readonly IEqualityComparer<ContentReference> IgnoreVersion = new Comparer(true, false);
    /// <summary>
    /// Gets as specialized comparer that compares on all pointers.
    /// </summary>
    public static readonly IEqualityComparer<ContentReference> Default = new Comparer(false, false);

    private class Comparer : IEqualityComparer<ContentReference>
    {
        private readonly bool _ignoreVersion;
        private readonly bool _ignoreLocale;

        /// <summary>
        /// The arguments are ignoreVersion then ignoreLocale, so IgnoreLocale above is (false,
        /// true) and IgnoreVersion is (true, false).
        /// </summary>
        public Comparer(bool ignoreVersion, bool ignoreLocale)
        {
            _ignoreVersion = ignoreVersion;
            _ignoreLocale = ignoreLocale;
        }

        public bool Equals(ContentReference? x, ContentReference? y)
        {
            // Check for exact match
            if (ReferenceEquals(x, y))
            {
                // The same instance, including both arguments being null, counts as equal.
                return true;
            }

            // Check for null
            if (x is null || y is null)
            {
                return false;
            }

            // Check for(out of order) cmp on id only
            if (StringComparer.OrdinalIgnoreCase.Equals(x.Key, y.Key))
            {
                // Check for cmp (out of order) on locale
                if (_ignoreLocale || StringComparer.OrdinalIgnoreCase.Equals(x.Locale, y.Locale))
                {
                    // Check for cmp (out of order) on version
                    if (_ignoreVersion || x.Version == y.Version)
                    {
                        // Version uses ordinal, case-sensitive ==, so versions "A1" and "a1"
                        // differ even though key and locale would match in any case.
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Hashes the key, and the locale and version unless they are ignored, all ignoring case,
        /// so references that this comparer treats as equal hash alike.
        /// </summary>
        public int GetHashCode([DisallowNull] ContentReference obj)
        {
            var hashCode = new HashCode();
            hashCode.Add(obj.Key, StringComparer.OrdinalIgnoreCase);
            if (!_ignoreLocale)
            {
                hashCode.Add(obj.Locale, StringComparer.OrdinalIgnoreCase);
            }

            if (!_ignoreVersion)
            {
                hashCode.Add(obj.Version, StringComparer.OrdinalIgnoreCase);
            }

            return hashCode.ToHashCode();
        }
    }
}
