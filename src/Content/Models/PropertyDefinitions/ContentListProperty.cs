namespace Dalnonix.Cms.Forms.Core.Content.Models.PropertyDefinitions;

/// <summary>
/// Represents an <see cref="IContentListProperty"/> item.
/// </summary>
internal sealed class ContentListProperty : ListProperty<ContentListItem, IContentListItem>, IContentListProperty
{
    /// <summary>
    /// Initializes a new instance of the <see cref="ContentListProperty"/> class.
    /// </summary>
    public ContentListProperty()
    {
    }
}
