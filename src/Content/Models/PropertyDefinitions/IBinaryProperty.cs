/*
 * A property definition for binary data with an optional image descriptor.
 */
namespace Dalnonix.Cms.Forms.Core.Content.Models.PropertyDefinitions;

internal interface IBinaryProperty : IContentTypeProperty
{
    IImageDescriptor? ImageDescriptor { get; }
}
