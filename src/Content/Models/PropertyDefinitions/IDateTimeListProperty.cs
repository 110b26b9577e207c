/*
 * A list property whose items are described by IDateTimeListItem.
 */
namespace Dalnonix.Cms.Forms.Core.Content.Models.PropertyDefinitions;

internal interface IDateTimeListProperty : IListProperty<IDateTimeListItem>
{
}
