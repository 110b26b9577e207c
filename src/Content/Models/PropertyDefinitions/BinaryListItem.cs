/*
 * Defines list items of the binary data type and adds nothing to its base.
 */
namespace Dalnonix.Cms.Forms.Core.Content.Models.PropertyDefinitions;

internal sealed class BinaryListItem : ListPropertyItem, IBinaryListItem
{
    public BinaryListItem()
        : base(PropertyDataType.Binary, null)
    {
    }
}
