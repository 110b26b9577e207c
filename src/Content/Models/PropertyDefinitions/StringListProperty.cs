namespace Dalnonix.Cms.Forms.Core.Content.Models.PropertyDefinitions;

/// <summary>
/// Represents an <see cref="IStringListProperty"/> item.
/// </summary>
internal sealed class StringListProperty : ListProperty<StringListItem, IStringListItem>, IStringListProperty
{
    /// <summary>
    /// Initializes a new instance of the <see cref="StringListProperty"/> class.
    /// </summary>
    public StringListProperty()
    {
    }
}
