/*
 * A plain in-memory stand-in for the CMS host, written from this project's call sites: the one
 * site of this host, with one public host at the site address that the host registration sets.
 */
using System.Globalization;
using EPiServer.Core;
using EPiServer.Web;

namespace EPiServer.Applications;

public enum ApplicationHostType
{
    Public,
    ContentStorage
}

public class ApplicationHost(ApplicationHostType type, Uri? url)
{
    public ApplicationHostType Type { get; } = type;

    public Uri? Url { get; } = url;

    public UrlScheme PreferredUrlScheme => Url?.Scheme == Uri.UriSchemeHttps ? UrlScheme.Https : UrlScheme.Http;
}

public class ApplicationHostCollection(IEnumerable<ApplicationHost> hosts) : List<ApplicationHost>(hosts)
{
    public ApplicationHost? FirstOfType(ApplicationHostType type) => Find(h => h.Type == type);
}

public abstract class Application
{
}

public interface IRoutableApplication
{
    ApplicationHostCollection Hosts { get; }

    IEnumerable<ApplicationHost> GetHosts(CultureInfo language, bool includeFallback);
}

public class Website(Uri siteUrl) : Application, IRoutableApplication
{
    public ApplicationHostCollection Hosts { get; } = new([new ApplicationHost(ApplicationHostType.Public, siteUrl)]);

    public IEnumerable<ApplicationHost> GetHosts(CultureInfo language, bool includeFallback) => Hosts;
}

public interface IApplicationResolver
{
    Application? GetByContent(ContentReference contentLink, bool fallbackToDefault);
}

/// <summary>
/// All content belongs to the one site.
/// </summary>
public class ApplicationResolver(Uri siteUrl) : IApplicationResolver
{
    private readonly Website _website = new(siteUrl);

    public Application? GetByContent(ContentReference contentLink, bool fallbackToDefault) => _website;
}
