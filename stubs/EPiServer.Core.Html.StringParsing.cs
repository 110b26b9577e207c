/*
 * A plain in-memory stand-in for the CMS host, written from this project's call sites: the parts
 * of HTML text that links are read from.
 */
using System.Net;
using System.Text.RegularExpressions;

namespace EPiServer.Core.Html.StringParsing;

public interface IStringFragment
{
    string InternalFormat { get; }
}

public class StaticFragment(string text) : IStringFragment
{
    public string InternalFormat => text;
}

/// <summary>
/// The value of an href or src attribute.
/// </summary>
public class UrlFragment(string url) : IStringFragment
{
    public string InternalFormat => url;

    internal static IEnumerable<IStringFragment> Split(string html)
    {
        var last = 0;
        foreach (Match match in Regex.Matches(html, "(?<=(?:href|src)=\")[^\"]*"))
        {
            yield return new StaticFragment(html[last..match.Index]);
            yield return new UrlFragment(match.Value);
            last = match.Index + match.Length;
        }

        yield return new StaticFragment(html[last..]);
    }
}

public static class ContentFragment
{
    public const string ContentDisplayOptionAttributeName = "data-display-option";
}

public static class FragmentHandlerHelper
{
    public static string HtmlDecodeAttributeValue(string value) => WebUtility.HtmlDecode(value);
}
