namespace Dalnonix.Cms.Forms.Core.Content.Models.PropertyDefinitions;

/// <summary>
/// Represents an <see cref="IContentReferenceListProperty"/> item.
/// </summary>
internal sealed class ContentReferenceListProperty : ListProperty<ContentReferenceListItem, IContentReferenceListItem>, IContentReferenceListProperty
{
    /// <summary>
    /// Initializes a new instance of the <see cref="ContentReferenceListProperty"/> class.
    /// </summary>
    public ContentReferenceListProperty()
    {
    }
}
