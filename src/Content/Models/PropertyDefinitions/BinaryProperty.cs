/*
 * Defines a single binary property that can carry an optional image descriptor. Its copy
 * constructor takes over that descriptor along with the fields its base copies.
 */
using System.Text.Json.Serialization;

namespace Dalnonix.Cms.Forms.Core.Content.Models.PropertyDefinitions;

internal sealed class BinaryProperty : ContentTypeProperty, IBinaryProperty
{
    public BinaryProperty()
        : base(PropertyDataType.Binary)
    {
    }

    public BinaryProperty(BinaryProperty source)
        : base(source)
    {
        ImageDescriptor = source.ImageDescriptor;
    }

    [JsonPropertyOrder(100)]
    public ImageDescriptor? ImageDescriptor { get; set; }

    IImageDescriptor? IBinaryProperty.ImageDescriptor => ImageDescriptor;
}
