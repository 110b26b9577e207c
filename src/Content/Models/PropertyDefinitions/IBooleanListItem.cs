/*
 * List property item for true or false values; it adds nothing to its base.
 */
namespace Dalnonix.Cms.Forms.Core.Content.Models.PropertyDefinitions;

internal interface IBooleanListItem : IListPropertyItem
{
}
