/*
 * Link data with text, URL, target and title, all starting as empty strings instead of null.
 */
namespace Dalnonix.Cms.Forms.Core.Model.Common;

internal sealed class LinkItem
{
    public string? Text { get; set; }
    public string? Url { get; set; }
    public string Target { get; set; }
    public string Title { get; set; }

    public LinkItem()
    {
        Text = string.Empty;
        Url = string.Empty;
        Target = string.Empty;
        Title = string.Empty;
    }
}
