/*
 * Names for the origin of a content type, such as system or server model; Default is written in
 * upper case, unlike the rest.
 */
namespace Dalnonix.Cms.Forms.Core.Content.Models;

internal static class ContentTypeSources
{
    public const string Default = "DEFAULT";
    /// <summary>
    /// The asterisk (*) source indicates all content types.
    /// </summary>
    public const string All = "*";
    public const string System = "system";
    public const string ServerModel = "serverModel";
}
