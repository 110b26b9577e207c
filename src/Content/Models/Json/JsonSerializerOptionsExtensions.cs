/*
 * Applies the shared JSON settings for content models: null properties are left out when writing,
 * names are camelCased and matched case-insensitively, and the converters for content items, paged
 * results, numbers and references are registered.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Dalnonix.Cms.Forms.Core.Content.Models.Json;

internal static class JsonSerializerOptionsExtensions
{
    public static void ConfigureForContentModels(this JsonSerializerOptions options, IContentTypeResolver contentTypeResolver)
    {
        options.DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull;
        options.PropertyNamingPolicy = JsonNamingPolicy.CamelCase;
        options.PropertyNameCaseInsensitive = true;

        // Each converter goes through TryAdd, so calling this twice on the same options keeps one
        // instance per converter type, and converters the caller already added are left in place.
        options.Converters.TryAdd(new JsonStringEnumConverter(
            namingPolicy: JsonNamingPolicy.CamelCase,
            allowIntegerValues: true));

        options.Converters.TryAdd(new ContentItemListConverterFactory(
            new ContentItemConverter(contentTypeResolver)));

        options.Converters.TryAdd(new PagedEnumerableConverterFactory());
        options.Converters.TryAdd(new IntConverter());
        options.Converters.TryAdd(new DoubleConverter());
        options.Converters.TryAdd(new ContentItemConverterFactory(contentTypeResolver));
        options.Converters.TryAdd(new WritableContentDataConverter());
        options.Converters.TryAdd(new ReadOnlyContentDataConverter());
        options.Converters.TryAdd(new ContentReferenceUriConverter());
    }
}
