namespace Dalnonix.Cms.Forms.Core.Content.Models.PropertyDefinitions;

/// <summary>
/// Represents an <see cref="IFloatListProperty"/> item.
/// </summary>
internal sealed class FloatListProperty : ListProperty<FloatListItem, FloatListItem>, IFloatListProperty
{
    /// <summary>
    /// Initializes a new instance of the <see cref="FloatListProperty"/> class.
    /// </summary>
    public FloatListProperty()
    {
    }
}
