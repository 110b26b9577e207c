namespace Dalnonix.Cms.Forms.Core.Content.Models.PropertyDefinitions;

/// <summary>
/// Represents an <see cref="IUrlListProperty"/> item.
/// </summary>
internal sealed class UrlListProperty : ListProperty<UrlListItem, IUrlListItem>, IUrlListProperty
{
    /// <summary>
    /// Initializes a new instance of the <see cref="UrlListProperty"/> class.
    /// </summary>
    public UrlListProperty()
    {
    }
}
