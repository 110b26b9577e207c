/*
 * Same scheme and authority names as the UriScheme in the Content namespace.
 */
namespace Dalnonix.Cms.Forms.Core.Content.Models;

internal static class UriScheme
{
    public const string Cms = "cms";
    public const string ContentAuthority = "content";
    public const string BinaryAuthority = "binary";
}
