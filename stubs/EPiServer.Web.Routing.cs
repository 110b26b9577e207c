/*
 * A plain in-memory stand-in for the CMS host, written from this project's call sites: URLs of
 * content on the one site of this host. Content is at "/{language}/{route segment}/" below the
 * site address that the host registration sets.
 */
using EPiServer.Core;

namespace EPiServer.Web.Routing;

public static class RoutingConstants
{
    public const string LanguageQueryParameter = "language";
}

public class UrlResolverArguments
{
    public bool ForceAbsolute { get; set; }
}

public class ContentRouteData(IContent content)
{
    public IContent Content { get; } = content;
}

public interface IUrlResolver
{
    string GetUrl(ContentReference contentLink, string? language, UrlResolverArguments arguments);

    string GetUrl(UrlBuilder url, UrlResolverArguments arguments);

    ContentRouteData? Route(UrlBuilder url);
}

public class UrlResolver(InMemoryContentRepository contentRepository, Uri siteUrl) : IUrlResolver
{
    /// <summary>
    /// Null when the content is not found in that language or its master language.
    /// </summary>
    public string GetUrl(ContentReference contentLink, string? language, UrlResolverArguments arguments)
    {
        var culture = string.IsNullOrEmpty(language) ? System.Globalization.CultureInfo.InvariantCulture : System.Globalization.CultureInfo.GetCultureInfo(language);
        if (!contentRepository.TryGet(contentLink, new LoaderOptions { LanguageLoaderOption.FallbackWithMaster(culture) }, out BlockData content))
        {
            return null!;
        }

        var path = $"/{content.Language.Name}/{content.RouteSegment}/";
        return arguments.ForceAbsolute ? new Uri(siteUrl, path).ToString() : path;
    }

    /// <summary>
    /// A permanent link becomes the URL of its content; any other URL comes back as it is.
    /// </summary>
    public string GetUrl(UrlBuilder url, UrlResolverArguments arguments)
    {
        var map = contentRepository.Find(PermanentLinkUtility.GetGuid(url));
        return map is null ? url : GetUrl(map.ContentReference, url.QueryLanguage, arguments) ?? url;
    }

    public ContentRouteData? Route(UrlBuilder url)
    {
        var segments = url.Path.Split('/', StringSplitOptions.RemoveEmptyEntries);
        var content = segments.Length == 2 ? contentRepository.FindByRoute(segments[0], segments[1]) : null;
        return content is null ? null : new ContentRouteData(content);
    }
}
