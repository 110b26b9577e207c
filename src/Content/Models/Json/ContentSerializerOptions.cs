/*
 * Holds a single setting, whether JSON output is indented.
 */
namespace Dalnonix.Cms.Forms.Core.Content.Models.Json;

internal sealed class ContentSerializerOptions
{

    /// <summary>
    /// When true indents the json content (i.e. maybe expanded over multiple lines).
    /// </summary>
    public bool WriteIndented { get; set; }

}
