/*
 * A list property whose items are described by IIntegerListItem.
 */
namespace Dalnonix.Cms.Forms.Core.Content.Models.PropertyDefinitions;

internal interface IIntegerListProperty : IListProperty<IIntegerListItem>
{
}
