/*
 * A list property of boolean items that adds nothing to its generic base.
 */
namespace Dalnonix.Cms.Forms.Core.Content.Models.PropertyDefinitions;

internal sealed class BooleanListProperty : ListProperty<BooleanListItem, IBooleanListItem>, IBooleanListProperty
{
}
