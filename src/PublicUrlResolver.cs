/*
 * Turns content references, content GUIDs and internal link URLs into absolute public URLs. Each
 * public overload gets an absolute URL from the URL resolver, then the private overload loads the
 * content and swaps the URL's scheme, host and port for those of a host on the content's routable
 * application. If the content or such an application isn't found, the resolver's URL is returned
 * unchanged.
 */
using EPiServer;
using EPiServer.Applications;
using EPiServer.Core;
using EPiServer.Web;
using EPiServer.Web.Routing;
using System;
using System.Globalization;
using System.Linq;
using ContentReference = Dalnonix.Cms.Forms.Core.Content.Models.ContentReference;

namespace Dalnonix.Cms.Forms.Core;

internal class PublicUrlResolver
{
    private IUrlResolver _urlResolver;
    private IContentLoader _contentLoader;
    private IApplicationResolver _applicationResolver;
    private IPermanentLinkMapper _permanentLinkMapper;

    public PublicUrlResolver(IUrlResolver urlResolver, IContentLoader contentLoader, IApplicationResolver applicationResolver, IPermanentLinkMapper permanentLinkMapper)
    {
        _urlResolver = urlResolver;
        _contentLoader = contentLoader;
        _applicationResolver = applicationResolver;
        _permanentLinkMapper = permanentLinkMapper;
    }

    /// <summary>
    /// Returns null when the reference is empty, its key is not a GUID, no permanent link maps that
    /// GUID or the resolver yields no URL.
    /// </summary>
    public string GetPublicUrl(ContentReference contentLink, string currentLanguage)
    {
        if(!contentLink.IsEmpty() && Guid.TryParse(contentLink.Key, out Guid guid))
        {
            PermanentLinkMap? map = _permanentLinkMapper.Find(guid);
            if (map != null)
            {
                // The reference's own locale wins over the caller's language; the chosen name must
                // be a valid culture name, since GetCultureInfo throws otherwise.
                var language = string.IsNullOrEmpty(contentLink.Locale) ? currentLanguage : contentLink.Locale;
                var resolved = _urlResolver.GetUrl(map.ContentReference, language, new UrlResolverArguments { ForceAbsolute = true });
                return resolved != null ?  GetPublicUrl(resolved, map.Guid, CultureInfo.GetCultureInfo(language)) : resolved!;
            }
        }

        return null!;
    }

    public string GetPublicUrl(Guid contentGuid, string currentLanguage)
    {
        var map = _permanentLinkMapper.Find(contentGuid);
        if (map != null)
        {
            var resolved = _urlResolver.GetUrl(map.ContentReference, currentLanguage, new UrlResolverArguments { ForceAbsolute = true });
            return resolved != null ? GetPublicUrl(resolved, map.Guid, CultureInfo.GetCultureInfo(currentLanguage)) : resolved!;
        }
        return null!;
    }

    public string GetPublicUrl(string internalUrl, string currentLanguage)
    {
        var urlBuilder = new UrlBuilder(internalUrl);
        var resolved = _urlResolver.GetUrl(urlBuilder, new UrlResolverArguments { ForceAbsolute = true });
        // If the resolver hands back the input unchanged, or no content GUID can be read from it,
        // the resolver's result is returned without host rewriting.
        if (resolved != internalUrl)
        {
            var contentGuid = PermanentLinkUtility.GetGuid(internalUrl);
            var language = string.IsNullOrEmpty(urlBuilder.QueryLanguage) ? currentLanguage : urlBuilder.QueryLanguage;
            if(contentGuid != Guid.Empty)
            {
                return GetPublicUrl(resolved, contentGuid, CultureInfo.GetCultureInfo(language));
            }
        }

        return resolved;
    }

    private string GetPublicUrl(string resolvedUrl, Guid contentGuid, CultureInfo language)
    {
        var publicUrl = resolvedUrl;

        // Loading falls back to the master language, so content missing in the requested language
        // still gets its host rewritten.
        if (_contentLoader.TryGet(contentGuid, new LoaderOptions { LanguageLoaderOption.FallbackWithMaster(language)}, out IContent? content))
        {
            var publicUrlBuilder = new UrlBuilder(publicUrl);

            if (_applicationResolver.GetByContent(content.ContentLink, false) is IRoutableApplication routableApplication)
            {
                // Media wants a content-storage host and other content a public host; each tries
                // one lookup first and then GetHosts with true as the second argument.
                var host = content is IContentMedia
                    ? routableApplication.Hosts.FirstOfType(ApplicationHostType.ContentStorage) ?? 
                        routableApplication.GetHosts(language, true).FirstOrDefault(h => h.Type == ApplicationHostType.ContentStorage)
                    : routableApplication.GetHosts(language, false).FirstOrDefault(h => h.Type == ApplicationHostType.Public) ?? 
                        routableApplication.GetHosts(language, true).FirstOrDefault(h => h.Type == ApplicationHostType.Public);

                // With no matching host, the application's first host is used.
                if (host == null)
                {
                    host = routableApplication.Hosts.First();
                }

                // A host with a URL supplies scheme, host and port; otherwise only the scheme
                // follows the preferred scheme and the resolved host name stays. Path and query
                // are never changed.
                if (host.Url != null)
                {
                    publicUrlBuilder.Scheme = host.Url.Scheme;
                    publicUrlBuilder.Host = host.Url.Host;
                    publicUrlBuilder.Port = host.Url.Port;
                }
                else
                {
                    publicUrlBuilder.Scheme = host.PreferredUrlScheme == UrlScheme.Https ? Uri.UriSchemeHttps : Uri.UriSchemeHttp;
                }
                publicUrl = publicUrlBuilder;
            }
        }

        return publicUrl;
    }
}
