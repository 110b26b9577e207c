/*
 * Origins of a property group, with the same values as ContentTypeSources.
 */
namespace Dalnonix.Cms.Forms.Core.Content.Models;

internal static class PropertyGroupSources
{
    public const string Default = "DEFAULT";
    public const string All = "*";
    public const string System = "system";
    public const string ServerModel = "serverModel";
}
