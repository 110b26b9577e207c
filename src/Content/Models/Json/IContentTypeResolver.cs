/*
 * Looks up content types by a type key or by the key of a content item. The two overloads without
 * options forward to the option-taking members with ContentTypeResolveOptions.Default.
 * EditorBrowsable(Never) hides those option-taking members from IntelliSense listings.
 */
using System.ComponentModel;

namespace Dalnonix.Cms.Forms.Core.Content.Models.Json;

internal interface IContentTypeResolver
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    Task<IContentType> ResolveAsync(string key, ContentTypeResolveOptions options, CancellationToken cancellationToken = default);

    [EditorBrowsable(EditorBrowsableState.Never)]
    Task<IContentType> ResolveFromContentAsync(string key, ContentTypeResolveOptions options, CancellationToken cancellationToken = default);

    public Task<IContentType> ResolveAsync(string key, CancellationToken cancellationToken = default)
    => ResolveAsync(key, ContentTypeResolveOptions.Default, cancellationToken);
    public Task<IContentType> ResolveFromContentAsync(string key, CancellationToken cancellationToken = default)
    => ResolveFromContentAsync(key, ContentTypeResolveOptions.Default, cancellationToken);
}
