/*
 * Provides System.Text.Json converters for every type assignable to IContentItem, all sharing one
 * injected content type resolver. Types assignable to ContentItem get a
 * WritableContentItemConverter that wraps a ContentItemConverter, so they bind to
 * JsonConverter<ContentItem>; every other type gets a ContentItemConverter directly.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Dalnonix.Cms.Forms.Core.Content.Models.Json;

internal class ContentItemConverterFactory : JsonConverterFactory
{
    private readonly IContentTypeResolver _contentTypeResolver;

    public ContentItemConverterFactory(IContentTypeResolver contentTypeResolver)
    {
        _contentTypeResolver = contentTypeResolver;
    }

    public override bool CanConvert(Type typeToConvert)
    {
        return typeToConvert.IsAssignableTo(typeof(IContentItem));
    }

    public override JsonConverter? CreateConverter(Type typeToConvert, JsonSerializerOptions options)
    {
        if (typeof(ContentItem).IsAssignableFrom(typeToConvert))
        {
            return new WritableContentItemConverter(new ContentItemConverter(_contentTypeResolver));
        }

        return new ContentItemConverter(_contentTypeResolver);
    }
}
