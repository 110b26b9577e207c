/*
 * Reads and writes content models as JSON, from strings or UTF-8 streams, and wraps a value in
 * JsonContent for an HTTP request body with an optional media type.
 */
using System.Net.Http.Headers;
using System.Net.Http.Json;

namespace Dalnonix.Cms.Forms.Core.Content.Models.Json;

internal interface IContentSerializer
{
    T? Deserialize<T>(string json);

    ValueTask<T?> DeserializeAsync<T>(Stream utf8stream, CancellationToken cancellationToken = default);

    string Serialize<T>(T definition, ContentSerializerOptions? options = null);

    Task SerializeAsync<T>(Stream utf8stream, T model, ContentSerializerOptions? options = null, CancellationToken cancellationToken = default);

    JsonContent CreateJsonContent<T>(T value, MediaTypeHeaderValue? mediaType = null);
}
