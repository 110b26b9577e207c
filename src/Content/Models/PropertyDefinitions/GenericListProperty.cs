using System.Text.Json.Serialization;

namespace Dalnonix.Cms.Forms.Core.Content.Models.PropertyDefinitions;

/// <summary>
/// Represents an <see cref="IGenericListProperty"/> item.
/// </summary>
internal sealed class GenericListProperty : ListProperty<GenericListItem, IGenericListItem>, IGenericListProperty
{
    /// <summary>
    /// Initializes a new instance of the <see cref="GenericListProperty"/> class.
    /// </summary>
    [JsonConstructor]
    public GenericListProperty()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="GenericListProperty"/> class.
    /// </summary>
    /// <param name="itemType">The data type of the list items.</param>
    /// <param name="contentType">A unique identifier of the Dalnonix Content data type.</param>
    public GenericListProperty(PropertyDataType itemType, string? contentType = null)
        : base(new GenericListItem(itemType, contentType))
    {
    }
}
