/*
 * Content values of one content type, keyed by property name, with the type's property schema.
 */
namespace Dalnonix.Cms.Forms.Core.Content.Models;

internal class ContentData : IContentData
{
    public ContentData(IContentType contentType)
        : this(contentType.Key, new ContentPropertyDictionary(contentType.Properties))
    {
    }

    protected ContentData(string? contentTypeKey, ContentPropertyDictionary properties)
    {
        ContentTypeKey = contentTypeKey;
        Properties = properties;
    }

    public string? ContentTypeKey { get; }

    public ContentPropertyDictionary Properties { get; set; }

    IContentPropertyDictionary IContentData.Properties => Properties;
}
