/*
 * Defines a single boolean property; it sets only the data type on its base.
 */
namespace Dalnonix.Cms.Forms.Core.Content.Models.PropertyDefinitions;

internal sealed class BooleanProperty : ContentTypeProperty, IBooleanProperty
{
    public BooleanProperty()
        : base(PropertyDataType.Boolean)
    {
    }
}
