/*
 * A property definition for a true or false value; it adds nothing to its base.
 */
namespace Dalnonix.Cms.Forms.Core.Content.Models.PropertyDefinitions;

internal interface IBooleanProperty : IContentTypeProperty
{
}
