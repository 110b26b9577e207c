/*
 * Empty options record that exposes one shared Default instance for reuse.
 */
namespace Dalnonix.Cms.Forms.Core.Content.Models.Json;

internal record ContentTypeResolveOptions
{
    public static readonly ContentTypeResolveOptions Default = new();
}
