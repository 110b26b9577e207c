namespace Dalnonix.Cms.Forms.Core.Content.Models.PropertyDefinitions;

/// <summary>
/// Represents an <see cref="IDateTimeListProperty"/> item.
/// </summary>
internal sealed class DateTimeListProperty : ListProperty<DateTimeListItem, IDateTimeListItem>, IDateTimeListProperty
{
    /// <summary>
    /// Initializes a new instance of the <see cref="DateTimeListProperty"/> class.
    /// </summary>
    public DateTimeListProperty()
    {
    }
}
