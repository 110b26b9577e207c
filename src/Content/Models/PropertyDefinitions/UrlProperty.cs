namespace Dalnonix.Cms.Forms.Core.Content.Models.PropertyDefinitions;

/// <summary>
/// Represents an <see cref="IUrlProperty"/> item.
/// </summary>
internal sealed class UrlProperty : ContentTypeProperty, IUrlProperty
{
    /// <summary>
    /// Initializes a new instance of the <see cref="UrlProperty"/> class.
    /// </summary>
    public UrlProperty()
        : base(PropertyDataType.Url)
    {
    }
}
