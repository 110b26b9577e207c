/*
 * A list property whose items are described by IBinaryListItem.
 */
namespace Dalnonix.Cms.Forms.Core.Content.Models.PropertyDefinitions;

internal interface IBinaryListProperty : IListProperty<IBinaryListItem>
{
}
