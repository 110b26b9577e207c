/*
 * Maps a link between a content data object holding url, title, text and target entries and a
 * LinkItem. ToInternal reads each entry that is present and not null, checks it with
 * CastAndValidate under a dotted key, and passes the url through ContentLinkMapper. ToPublic does
 * the reverse: it builds a link component and writes only the entries whose values are non-empty.
 */
using System;
using EPiServer.SpecializedProperties;
using Dalnonix.Cms.Forms.Core.Content.Models;

namespace Dalnonix.Cms.Forms.Core.Content.ModelMapping.ContentProperties;

internal class LinkItemConverter : PropertyConverter<PropertyLinkItem, LinkItem, IContentData>
{
    public override LinkItem ToInternal(IContentData contentData, PropertyMappingContext context)
    {
        var item = new LinkItem();

        if (contentData.Properties.TryGetValue(ContentPropertyConstants.Url, out var urlObj) && urlObj is not null)
        {
            try
            {
                // The key gains the entry name so that a validation error names the nested field,
                // e.g. "link" becomes "link.url".
                var urlContext = context with { Key = context.Key + "." + ContentPropertyConstants.Url };
                var url = CastAndValidate<Uri>(urlContext, urlObj).ToString();
                // Falls back to the URL as given when ContentLinkMapper has no internal form for
                // it.
                item.Href = ContentLinkMapper.TryMapToInternal(url, out var internalUri) ? internalUri : url;
            }
            catch (UriFormatException uriFormatException)
            {
                // A malformed URI is reported as InvalidModelException carrying the nested key,
                // e.g. "link.url".
                throw new InvalidModelException(uriFormatException.Message, context.Key + "." + ContentPropertyConstants.Url);
            }

        }

        if (contentData.Properties.TryGetValue(ContentPropertyConstants.Title, out var title) && title is not null)
        {
            var titleContext = context with { Key = context.Key + "." + ContentPropertyConstants.Title };
            item.Title = CastAndValidate<string>(titleContext, title);
        }

        if (contentData.Properties.TryGetValue(ContentPropertyConstants.Text, out var text) && text is not null)
        {
            var textContext = context with { Key = context.Key + "." + ContentPropertyConstants.Text };
            item.Text = CastAndValidate<string>(textContext, text);
        }

        if (contentData.Properties.TryGetValue(ContentPropertyConstants.Target, out var target) && target is not null)
        {
            var targetContext = context with { Key = context.Key + "." + ContentPropertyConstants.Target };
            item.Target = CastAndValidate<string>(targetContext, target);
        }

        return item;
    }

    public override IContentData ToPublic(LinkItem linkItem, PropertyMappingContext mappingContext)
    {
        // An Href that the mapper cannot turn public is kept unchanged.
        if (!ContentLinkMapper.TryMapToPublic(linkItem.Href, out var publicUrl))
        {
            publicUrl = linkItem.Href;
        }

        var contentData = new ContentData(SystemComponentTypes.LinkComponent);
        if (!string.IsNullOrEmpty(publicUrl))
        {
            // RelativeOrAbsolute accepts both relative paths such as "/about" and absolute URLs; a
            // string that is neither makes the Uri constructor throw.
            contentData.Properties[ContentPropertyConstants.Url] = new Uri(publicUrl, UriKind.RelativeOrAbsolute);
        }

        if (!string.IsNullOrEmpty(linkItem.Title))
        {
            contentData.Properties[ContentPropertyConstants.Title] = linkItem.Title;
        }

        if (!string.IsNullOrEmpty(linkItem.Text))
        {
            contentData.Properties[ContentPropertyConstants.Text] = linkItem.Text;
        }

        if (!string.IsNullOrEmpty(linkItem.Target))
        {
            contentData.Properties[ContentPropertyConstants.Target] = linkItem.Target;
        }

        return contentData;
    }
}
