using System.Text.Json.Serialization;

namespace Dalnonix.Cms.Forms.Core.Content.Models.PropertyDefinitions;

/// <summary>
/// Represents an <see cref="IUrlListItem"/> item.
/// </summary>
internal sealed class UrlListItem : ListPropertyItem, IUrlListItem
{
    /// <summary>
    /// Initializes a new instance of the <see cref="UrlListItem"/> class.
    /// </summary>
    public UrlListItem()
        : base(PropertyDataType.Url)
    {
    }
}
