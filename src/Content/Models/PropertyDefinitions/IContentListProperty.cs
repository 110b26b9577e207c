/*
 * A list property whose items are described by IContentListItem.
 */
namespace Dalnonix.Cms.Forms.Core.Content.Models.PropertyDefinitions;

internal interface IContentListProperty : IListProperty<IContentListItem>
{
}
