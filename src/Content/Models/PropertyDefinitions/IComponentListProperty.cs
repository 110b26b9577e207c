/*
 * A list property whose items are described by IComponentListItem.
 */
namespace Dalnonix.Cms.Forms.Core.Content.Models.PropertyDefinitions;

internal interface IComponentListProperty : IListProperty<IComponentListItem>
{
}
