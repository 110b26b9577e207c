/*
 * A list property whose items are described by FloatListItem.
 */
namespace Dalnonix.Cms.Forms.Core.Content.Models.PropertyDefinitions;

internal interface IFloatListProperty : IListProperty<FloatListItem>
{
}
