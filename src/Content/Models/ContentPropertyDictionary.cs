/*
 * Property values by name, compared ignoring case as content type property keys are, together
 * with the schema of the content type that defines them.
 */
using Dalnonix.Cms.Forms.Core.Content.Models.PropertyDefinitions;

namespace Dalnonix.Cms.Forms.Core.Content.Models;

internal class ContentPropertyDictionary : Dictionary<string, object?>, IContentPropertyDictionary
{
    public ContentPropertyDictionary()
        : this(new Dictionary<string, IContentTypeProperty>())
    {
    }

    public ContentPropertyDictionary(IReadOnlyDictionary<string, IContentTypeProperty> schema)
        : base(StringComparer.OrdinalIgnoreCase)
    {
        Schema = schema;
    }

    public IReadOnlyDictionary<string, IContentTypeProperty> Schema { get; }
}
