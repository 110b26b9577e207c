/*
 * A list property whose items are described by IBooleanListItem.
 */
namespace Dalnonix.Cms.Forms.Core.Content.Models.PropertyDefinitions;

internal interface IBooleanListProperty : IListProperty<IBooleanListItem>
{
}
