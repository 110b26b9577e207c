/*
 * A list property of binary items that adds nothing to its generic base.
 */
namespace Dalnonix.Cms.Forms.Core.Content.Models.PropertyDefinitions;

internal sealed class BinaryListProperty : ListProperty<BinaryListItem, IBinaryListItem>, IBinaryListProperty
{
}
