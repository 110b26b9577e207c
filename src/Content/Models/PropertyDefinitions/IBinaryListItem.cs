/*
 * List property item for binary data; it adds nothing to its base.
 */
namespace Dalnonix.Cms.Forms.Core.Content.Models.PropertyDefinitions;

internal interface IBinaryListItem : IListPropertyItem
{
}
