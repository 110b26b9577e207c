namespace Dalnonix.Cms.Forms.Core.Content.Models.PropertyDefinitions;

/// <summary>
/// List property item with generic content type.
/// </summary>
internal interface IGenericListItem : IListPropertyItem
{
    /// <summary>
    /// Gets the content type key of the list item.
    /// </summary>
    string ContentType { get; }
}
