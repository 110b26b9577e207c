/*
 * Recognises the content URI shape: scheme cms and authority content, both compared ignoring case,
 * plus exactly two path segments (the root slash and one key segment, with or without a trailing
 * slash).
 */
namespace Dalnonix.Cms.Forms.Core.Content.Models;

internal static class UriExtensions
{
    /// <summary>
    /// Checks if uri is a valid content formatted uri.
    /// <para>
    /// <c>cms://content/{contentKey}</c>
    /// </para>
    /// </summary>
    public static bool IsContentFormatted(this Uri uri) => uri.Scheme.Equals(UriScheme.Cms, StringComparison.OrdinalIgnoreCase) &&
                                                            uri.Authority.Equals(UriScheme.ContentAuthority, StringComparison.OrdinalIgnoreCase) &&
                                                            uri.Segments.Length == 2;
}
