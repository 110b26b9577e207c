/*
 * Translates between the CMS content type bases and the public ContentBaseType values by
 * lowercased name, with the CMS Block base exposed publicly as Component. The inbound map is built
 * once from all registered base providers, and the outbound direction is worked out from the name.
 */
using Dalnonix.Cms.Forms.Core.Content.Models;

namespace Dalnonix.Cms.Forms.Core.Content.ModelMapping;

internal class ContentBaseTypeMapper
{
    private readonly Dictionary<ContentBaseType, EPiServer.DataAbstraction.ContentTypeBase> _baseTypeMap;

    public ContentBaseTypeMapper(IEnumerable<EPiServer.DataAbstraction.RuntimeModel.IContentTypeBaseProvider> contentTypeBaseProviders)
    {
        ArgumentNullException.ThrowIfNull(contentTypeBaseProviders);

        // Keys are lowercased names, so Page becomes page, and ToDictionary throws if two
        // providers yield the same name.
        _baseTypeMap = contentTypeBaseProviders
            .SelectMany(b => b.ContentTypeBases)
            .Where(b => b != EPiServer.DataAbstraction.ContentTypeBase.Block)
            .ToDictionary(b => (ContentBaseType)b.ToString().ToLowerInvariant());

        // Block is filtered out above and added back under Component, so block is never a lookup
        // key.
        _baseTypeMap.Add(ContentBaseType.Component, EPiServer.DataAbstraction.ContentTypeBase.Block);
    }

    public virtual ContentBaseType MapToPublic(EPiServer.DataAbstraction.ContentTypeBase source)
    {
        var value = source.ToString()?.ToLowerInvariant() ?? string.Empty;
        return value switch
        {
            "block" => ContentBaseType.Component,
            _ => (ContentBaseType)value,
        };
    }

    public virtual EPiServer.DataAbstraction.ContentTypeBase MapToInternal(ContentBaseType baseType)
    {
        // An empty base type maps to Undefined instead of failing the lookup.
        if (baseType.Length == 0)
        {
            return EPiServer.DataAbstraction.ContentTypeBase.Undefined;
        }

        if (_baseTypeMap.TryGetValue(baseType, out var value))
        {
            return value;
        }

        throw new InvalidOperationException($"The base type '{baseType}' is not supported.");
    }
}
