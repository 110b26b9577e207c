/*
 * A list property whose items are described by IGenericListItem.
 */
namespace Dalnonix.Cms.Forms.Core.Content.Models.PropertyDefinitions;

internal interface IGenericListProperty : IListProperty<IGenericListItem>
{
}
