/*
 * Scheme and authority names used in cms URIs for content and binaries.
 */
namespace Dalnonix.Cms.Forms.Core.Content;

internal static class UriScheme
{
    public const string Cms = "cms";
    public const string ContentAuthority = "content";
    public const string BinaryAuthority = "binary";
}
