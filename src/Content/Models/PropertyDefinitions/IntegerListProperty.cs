namespace Dalnonix.Cms.Forms.Core.Content.Models.PropertyDefinitions;

/// <summary>
/// Represents an <see cref="IIntegerListProperty"/> item.
/// </summary>
internal sealed class IntegerListProperty : ListProperty<IntegerListItem, IIntegerListItem>, IIntegerListProperty
{
    /// <summary>
    /// Initializes a new instance of the <see cref="IntegerListProperty"/> class.
    /// </summary>
    public IntegerListProperty()
    {
    }
}
