/*
 * A plain in-memory stand-in for the CMS host, written from this project's call sites: the content
 * loader and the URL types.
 */
using System.Collections.Specialized;
using System.Globalization;
using System.Web;
using EPiServer.Core;

namespace EPiServer;

public interface IContentLoader
{
    bool TryGet<T>(ContentReference contentLink, LoaderOptions options, out T content)
        where T : IContentData;

    bool TryGet<T>(ContentReference contentLink, CultureInfo language, out T content)
        where T : IContentData;

    bool TryGet<T>(Guid contentGuid, out T content)
        where T : IContentData;

    bool TryGet<T>(Guid contentGuid, LoaderOptions options, out T content)
        where T : IContentData;
}

public class Url
{
    public Url(string url)
        : this(new Uri(url, UriKind.RelativeOrAbsolute))
    {
    }

    public Url(Uri uri) => Uri = uri;

    public Uri Uri { get; }

    public override string ToString() => Uri.OriginalString;
}

/// <summary>
/// A URL taken apart into scheme, host, port, path and query, and put together again by the
/// conversion to string. A URL without "://" is relative and keeps no scheme or host.
/// </summary>
public class UrlBuilder
{
    public UrlBuilder(string? url)
    {
        url ??= "";
        if (url.Contains("://", StringComparison.Ordinal) && Uri.TryCreate(url, UriKind.Absolute, out var uri))
        {
            (Scheme, Host, Port) = (uri.Scheme, uri.Host, uri.Port);
            url = uri.PathAndQuery;
        }

        var queryStart = url.IndexOf('?');
        Path = queryStart < 0 ? url : url[..queryStart];
        QueryCollection = HttpUtility.ParseQueryString(queryStart < 0 ? "" : url[(queryStart + 1)..]);
    }

    public string? Scheme { get; set; }

    public string? Host { get; set; }

    public int Port { get; set; } = -1;

    public string Path { get; }

    public NameValueCollection QueryCollection { get; }

    public string? QueryLanguage => QueryCollection[Web.Routing.RoutingConstants.LanguageQueryParameter];

    public void MergeQueryCollection(NameValueCollection values)
    {
        foreach (var key in values.AllKeys)
        {
            QueryCollection[key] = values[key];
        }
    }

    public static implicit operator string(UrlBuilder url)
    {
        var port = url.Port < 0 || (url.Scheme, url.Port) is ("http", 80) or ("https", 443) ? "" : ":" + url.Port.ToString(CultureInfo.InvariantCulture);
        var authority = url.Scheme is null ? "" : $"{url.Scheme}://{url.Host}{port}";
        return authority + url.Path + (url.QueryCollection.Count > 0 ? "?" + url.QueryCollection : "");
    }
}
