/*
 * Converts rich text between a stored XhtmlString and a public HTML string, rewriting content
 * links. ToInternal parses the HTML into fragments, lets ILinkAttributeMatch pick the link
 * attributes, replaces those that ContentLinkMapper can map, and writes every fragment back.
 * ToPublic walks the stored fragments and maps only the URL fragments.
 */
using EPiServer.Core;
using EPiServer.Core.Html.StringParsing;
using EPiServer.HtmlParsing;
using EPiServer.SpecializedProperties;
using System.Text;

namespace Dalnonix.Cms.Forms.Core.Content.ModelMapping.ContentProperties;

internal class XhtmlStringConverter : PropertyConverter<PropertyXhtmlString, XhtmlString, string>
{
    /// <summary>
    /// Decides which element attributes hold links that may be rewritten.
    /// </summary>
    private readonly ILinkAttributeMatch _linkAttributeMatch;

    public XhtmlStringConverter(ILinkAttributeMatch linkAttributeMatch)
    {
        _linkAttributeMatch = linkAttributeMatch;
    }

    public override XhtmlString GetInternalValue(PropertyXhtmlString propertyData, PropertyMappingContext context)
    {
        return propertyData.XhtmlString;
    }

    public override void SetInternalValue(PropertyXhtmlString propertyData, XhtmlString internalValue)
    {
        propertyData.XhtmlString = internalValue;
    }

    public override XhtmlString ToInternal(string publicValue, PropertyMappingContext mappingContext)
    {
        using var sw = new StringWriter();
        var streamReader = new HtmlStreamReader(publicValue);
        foreach (var fragment in streamReader)
        {
            if (fragment is ElementFragment element)
            {
                foreach (var attribute in element.Attributes)
                {
                    if (_linkAttributeMatch.IsLinkAttribute(element, attribute))
                    {
                        // Attribute values are HTML-encoded in markup, so they are decoded first
                        // and the mapper sees the plain URL, e.g. "&amp;" as "&".
                        var unmappedUrl = FragmentHandlerHelper.HtmlDecodeAttributeValue(attribute.UnquotedValue);

                        if (ContentLinkMapper.TryMapToInternal(unmappedUrl, out var internalContentUri))
                        {
                            attribute.UnquotedValue = internalContentUri;
                        }
                    }
                }
            }

            // Every fragment is written, changed or not, so the markup around the links keeps its
            // order and content.
            fragment.ToWriter(sw);
        }
        return new XhtmlString(sw.ToString());
    }

    public override string ToPublic(XhtmlString internalValue, PropertyMappingContext mappingContext)
    {
        var sb = new StringBuilder();
        foreach (var fragment in internalValue.Fragments)
        {
            // Other fragments, and URLs the mapper cannot turn public, are copied in their
            // internal format.
            if (fragment is UrlFragment && ContentLinkMapper.TryMapToPublic(fragment.InternalFormat, out var publicContentUri))
            {
                sb.Append(publicContentUri);
            }
            else
            {
                sb.Append(fragment.InternalFormat);
            }
        }

        return sb.ToString();
    }
}
