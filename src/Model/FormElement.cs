/*
 * Describes one form field or button by key and content type, with a display name, untyped
 * properties, its locale and localized texts.
 */
namespace Dalnonix.Cms.Forms.Core.Model;
public class FormElement
{
    public string Key { get; init; } = string.Empty;

    public string ContentType { get; init; } = string.Empty;

    public string DisplayName { get; set; } = string.Empty;

    public Dictionary<string, object> Properties { get; set; } = new();

    public string Locale { get; init; } = string.Empty;

    public Dictionary<string, string> Localizations { get; set; } = new();
}
