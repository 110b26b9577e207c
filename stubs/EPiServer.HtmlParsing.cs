/*
 * A plain in-memory stand-in for the CMS host, written from this project's call sites: HTML read
 * as a sequence of text and element fragments, and which attributes hold links.
 */
using System.Collections;
using System.Text.RegularExpressions;

namespace EPiServer.HtmlParsing;

public abstract class HtmlFragment
{
    public abstract void ToWriter(TextWriter writer);
}

public class TextFragment(string text) : HtmlFragment
{
    public override void ToWriter(TextWriter writer) => writer.Write(text);
}

public class AttributeFragment(string name, string value)
{
    public string Name { get; } = name;

    public string UnquotedValue { get; set; } = value;
}

public class ElementFragment(string name, IList<AttributeFragment> attributes, bool selfClosing) : HtmlFragment
{
    public string Name { get; } = name;

    public IList<AttributeFragment> Attributes { get; } = attributes;

    public override void ToWriter(TextWriter writer)
    {
        writer.Write("<" + Name);
        foreach (var attribute in Attributes)
        {
            writer.Write($" {attribute.Name}=\"{attribute.UnquotedValue}\"");
        }

        writer.Write(selfClosing ? " />" : ">");
    }
}

/// <summary>
/// Splits HTML into opening tags with double-quoted attributes, and everything else as text.
/// </summary>
public class HtmlStreamReader(string html) : IEnumerable<HtmlFragment>
{
    public IEnumerator<HtmlFragment> GetEnumerator()
    {
        var last = 0;
        foreach (Match tag in Regex.Matches(html, "<([a-zA-Z][\\w-]*)((?:\\s+[\\w-]+=\"[^\"]*\")*)\\s*(/?)>"))
        {
            yield return new TextFragment(html[last..tag.Index]);
            var attributes = Regex.Matches(tag.Groups[2].Value, "([\\w-]+)=\"([^\"]*)\"").Select(a => new AttributeFragment(a.Groups[1].Value, a.Groups[2].Value)).ToList();
            yield return new ElementFragment(tag.Groups[1].Value, attributes, tag.Groups[3].Value == "/");
            last = tag.Index + tag.Length;
        }

        yield return new TextFragment(html[last..]);
    }

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
}

public interface ILinkAttributeMatch
{
    bool IsLinkAttribute(ElementFragment element, AttributeFragment attribute);
}

/// <summary>
/// href and src attributes hold links.
/// </summary>
public class LinkAttributeMatch : ILinkAttributeMatch
{
    public bool IsLinkAttribute(ElementFragment element, AttributeFragment attribute) => attribute.Name is "href" or "src";
}
