/*
 * List property item for URLs; it adds nothing to its base.
 */
namespace Dalnonix.Cms.Forms.Core.Content.Models.PropertyDefinitions;

internal interface IUrlListItem : IListPropertyItem
{
}
