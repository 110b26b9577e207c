/*
 * A list property whose items are described by IUrlListItem.
 */
namespace Dalnonix.Cms.Forms.Core.Content.Models.PropertyDefinitions;

internal interface IUrlListProperty : IListProperty<IUrlListItem>
{
}
