/*
 * A list property whose items are described by IContentReferenceListItem.
 */
namespace Dalnonix.Cms.Forms.Core.Content.Models.PropertyDefinitions;

internal interface IContentReferenceListProperty : IListProperty<IContentReferenceListItem>
{
}
