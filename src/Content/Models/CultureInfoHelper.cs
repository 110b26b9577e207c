/*
 * Checks whether a locale name can become a CultureInfo, either handing back the culture or only
 * answering yes or no. An option lets a null or empty name count as the invariant culture. Unknown
 * names are reported by catching CultureNotFoundException rather than letting it escape to the
 * caller.
 */
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace Dalnonix.Cms.Forms.Core.Content.Models;

internal static class CultureInfoHelper
{
    /// <summary>
    /// Tries to get a <see cref="CultureInfo"/> by name.
    /// </summary>
    /// <param name="name">The locale name.</param>
    /// <param name="culture">The culture, if it could be created.</param>
    /// <returns><see langword="true"/> if a <see cref="CultureInfo"/> could be created; otherwise <see langword="false"/>.</returns>
    public static bool TryGetCulture(string name, [MaybeNullWhen(false)] out CultureInfo culture)
    {
        // Null or empty names fail here, because the invariant fallback is turned off.
        return TryGetCulture(name, false, out culture);
    }

    /// <summary>
    /// Tries to get a <see cref="CultureInfo"/> by name.
    /// </summary>
    /// <param name="name">The locale name.</param>
    /// <param name="mayBeInvariant">
    /// <see langword="true" /> to allow successfully creating a <see cref="CultureInfo"/> if a neutral culture is not
    /// found and <paramref name="name" /> is <see langword="null" /> or empty; otherwise, <see langword="false" />.
    /// </param>
    /// <param name="culture">The culture, if it could be created.</param>
    /// <returns><see langword="true"/> if a <see cref="CultureInfo"/> could be created; otherwise <see langword="false"/>.</returns>
    public static bool TryGetCulture(string name, bool mayBeInvariant, [MaybeNullWhen(false)] out CultureInfo culture)
    {
        // A null or empty name never reaches the CultureInfo constructor; it either becomes
        // InvariantCulture or drops through to the failure result.
        if (string.IsNullOrEmpty(name))
        {
            if (mayBeInvariant)
            {
                culture = CultureInfo.InvariantCulture;
                return true;
            }
        }
        else
        {
            try
            {
#pragma warning disable CA1305 // Specify IFormatProvider
                // Passing false ignores the current user's overridden settings, so the culture is
                // built from its standard data.
                culture = new CultureInfo(name, false);
#pragma warning restore CA1305 // Specify IFormatProvider
                return true;
            }
            catch (CultureNotFoundException)
            {
                // Fall back below.
            }
        }

        culture = null;
        return false;
    }

    public static bool IsValidName(string name, bool mayBeInvariant = false)
    {
        if (string.IsNullOrEmpty(name))
        {
            // This mirrors TryGetCulture: an empty name is valid only when the invariant culture
            // is allowed.
            return mayBeInvariant;
        }

        try
        {
            // The instance is created only to learn whether the name is accepted, and is then
            // discarded.
            _ = new CultureInfo(name, false);
            return true;
        }
        catch (CultureNotFoundException)
        {
            // Fall through and return false.
        }

        return false;
    }
}
