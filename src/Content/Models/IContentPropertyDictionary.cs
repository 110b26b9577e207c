/*
 * Read-only property values by name, together with the schema that defines each property.
 */
using Dalnonix.Cms.Forms.Core.Content.Models.PropertyDefinitions;

namespace Dalnonix.Cms.Forms.Core.Content.Models;

internal interface IContentPropertyDictionary : IReadOnlyDictionary<string, object?>
{
    IReadOnlyDictionary<string, IContentTypeProperty> Schema { get; }
}
