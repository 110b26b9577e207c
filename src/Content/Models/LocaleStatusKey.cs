/*
 * Text keys for whether a locale of a content item is a draft or published.
 */
namespace Dalnonix.Cms.Forms.Core.Content.Models;

internal static class LocaleStatusKey
{
    public const string Draft = "draft";
    public const string Published = "published";
}
