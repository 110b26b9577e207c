/*
 * Information about one locale of a content item, as listed in its metadata.
 */
namespace Dalnonix.Cms.Forms.Core.Content.Models;

internal class ContentLocaleInfo
{
}
