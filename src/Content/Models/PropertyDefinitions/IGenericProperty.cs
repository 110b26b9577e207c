namespace Dalnonix.Cms.Forms.Core.Content.Models.PropertyDefinitions;

/// <summary>
/// Defines a property which holds a block with the specified content type key.
/// </summary>
internal interface IGenericProperty : IContentTypeProperty
{
    /// <summary>
    /// Gets the content type key of the block.
    /// </summary>
    string ContentType { get; }
}
