/*
 * Defines list items of the boolean data type and adds nothing to its base.
 */
namespace Dalnonix.Cms.Forms.Core.Content.Models.PropertyDefinitions;

internal sealed class BooleanListItem : ListPropertyItem, IBooleanListItem
{
    public BooleanListItem()
        : base(PropertyDataType.Boolean, null)
    {
    }
}
