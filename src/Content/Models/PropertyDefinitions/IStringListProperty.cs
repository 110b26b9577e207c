/*
 * A list property whose items are described by IStringListItem.
 */
namespace Dalnonix.Cms.Forms.Core.Content.Models.PropertyDefinitions;

internal interface IStringListProperty : IListProperty<IStringListItem>
{
}
