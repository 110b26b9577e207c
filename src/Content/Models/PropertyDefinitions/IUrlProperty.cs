/*
 * A property definition for a URL; it adds nothing to its base.
 */
namespace Dalnonix.Cms.Forms.Core.Content.Models.PropertyDefinitions;

internal interface IUrlProperty : IContentTypeProperty
{
}
