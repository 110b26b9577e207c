/*
 * Read-only image size as integer width and height, plus a pregenerated flag.
 */
namespace Dalnonix.Cms.Forms.Core.Content.Models.PropertyDefinitions;

internal interface IImageDescriptor
{
    int Width { get; }
    int Height { get; }
    bool Pregenerated { get; }
}
