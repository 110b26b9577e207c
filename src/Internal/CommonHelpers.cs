/*
 * Small helpers for culture lookup and for unwrapping nullable value types.
 */
using System.Globalization;

namespace Dalnonix.Cms.Forms.Core.Internal;
internal static class CommonHelpers
{
    public static bool TryGetCulture(string? languageCode, out CultureInfo? culture)
    {
        culture = null;
        if (string.IsNullOrWhiteSpace(languageCode))
        {
            return false;
        }

        // Null, empty or whitespace codes return false before any lookup; unknown names throw
        // CultureNotFoundException, which derives from ArgumentException and so also returns
        // false.
        try
        {
            culture = CultureInfo.GetCultureInfo(languageCode);
            return true;
        }
        catch (ArgumentException)
        {
            return false;
        }
    }

    /// <summary>
    /// Unwraps Nullable&lt;T&gt;: int? yields int, while int or string come back unchanged.
    /// </summary>
    public static Type GetUnderlyingType(this Type type)
    {
        if (type.IsGenericType
            && type.GetGenericTypeDefinition() == typeof(Nullable<>))
        {
            var genericTypeArguments = type.GetGenericArguments();
            if (genericTypeArguments.Length > 0)
            {
                return genericTypeArguments[0]; // This should always be only one type
            }
        }

        return type;
    }
}
