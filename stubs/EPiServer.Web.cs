/*
 * A plain in-memory stand-in for the CMS host, written from this project's call sites: permanent
 * links, which name content by its GUID.
 */
using EPiServer.Core;

namespace EPiServer.Web;

public interface IPermanentLinkMapper
{
    PermanentLinkMap? Find(Guid guid);

    PermanentLinkMap? Find(ContentReference contentLink);
}

public class PermanentLinkMap(Guid guid, ContentReference contentReference)
{
    public Guid Guid { get; } = guid;

    public ContentReference ContentReference { get; } = contentReference;
}

/// <summary>
/// A permanent link is "/link/" followed by the content GUID in 32 digits and an extension.
/// </summary>
public static class PermanentLinkUtility
{
    private const string Prefix = "/link/";

    public static Guid GetGuid(string url)
    {
        var path = new UrlBuilder(url).Path;
        return path.StartsWith(Prefix, StringComparison.OrdinalIgnoreCase) && path.Length >= Prefix.Length + 32 &&
            Guid.TryParseExact(path.AsSpan(Prefix.Length, 32), "N", out var guid) ? guid : Guid.Empty;
    }

    public static string GetPermanentLinkVirtualPath(Guid guid, string extension) => Prefix + guid.ToString("N") + extension;
}

public enum UrlScheme
{
    Http,
    Https
}
