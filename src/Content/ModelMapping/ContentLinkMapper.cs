/*
 * Rewrites links between the platform's permanent-link URLs and public content-reference strings,
 * and keeps any extra query parameters. Each Try method first copies its input to the output, so a
 * false return leaves the caller holding the original URL unchanged.
 */
using EPiServer;
using EPiServer.Web;
using EPiServer.Web.Routing;
using Dalnonix.Cms.Forms.Core.Content.Models;
using System;


namespace Dalnonix.Cms.Forms.Core.Content.ModelMapping;

internal static class ContentLinkMapper
{
	public static bool TryMapToPublic(string internalUrl, out string externalUrl)
	{
		externalUrl = internalUrl;
		Guid guid = PermanentLinkUtility.GetGuid(internalUrl);
		// An empty GUID means the URL is not a permanent link, so the method reports false.
		if (guid != Guid.Empty)
		{
			// The language query parameter is lifted out into the reference's language. Only the
			// parameters that remain are merged onto the public reference string.
			if (internalUrl.IndexOf('?') > 0)
			{
				UrlBuilder internalUrlBuilder = new(internalUrl);
				var language = internalUrlBuilder.QueryLanguage ?? string.Empty;
				internalUrlBuilder.QueryCollection.Remove(RoutingConstants.LanguageQueryParameter);
				var publicReference = new ContentReference(ContentKey.FormatAsKey(guid), language);
				externalUrl = publicReference.ToString();
				if (internalUrlBuilder.QueryCollection.Count > 0)
				{
					UrlBuilder externalUrlBuilder = new(externalUrl);
					externalUrlBuilder.MergeQueryCollection(internalUrlBuilder.QueryCollection);
					externalUrl = externalUrlBuilder;
				}
			}
			else
			{
				externalUrl = new ContentReference(ContentKey.FormatAsKey(guid)).ToString();
			}
			return true;
		}
		else
		{
			return false;
		}
	}

	public static bool TryMapToInternal(string externalUrl, out string internalUrl)
	{
		internalUrl = externalUrl;
		// Succeeds only when the string parses as a public reference whose key is a GUID. The
		// permanent link is then built with the ".aspx" extension.
		if (ContentReference.TryParse(externalUrl, out ContentReference? contentLink) && Guid.TryParse(contentLink.Key, out Guid guid))
		{
			var permanentLink = PermanentLinkUtility.GetPermanentLinkVirtualPath(guid, ".aspx");
			if (externalUrl.Contains('?'))
			{
				internalUrl = AppendQueryParameters(permanentLink, new UrlBuilder(externalUrl));
			}
			else
			{
				internalUrl = permanentLink;
			}
			return true;
		}
		return false;
	}

    private static string AppendQueryParameters(string permanentLink, UrlBuilder publicUrl)
    {
	    UrlBuilder permanentLinkUrlBuilder = new(permanentLink);

	    foreach (var key in publicUrl.QueryCollection.AllKeys)
	    {
		    // A "loc" key in any casing becomes the platform language parameter. Every other key
		    // is copied under its own name and overwrites a value already on the permanent link.
		    if ("loc".Equals(key, StringComparison.OrdinalIgnoreCase))
		    {
			    permanentLinkUrlBuilder.QueryCollection[RoutingConstants.LanguageQueryParameter] = publicUrl.QueryCollection[key];
		    }
		    else
		    {
			    permanentLinkUrlBuilder.QueryCollection[key] = publicUrl.QueryCollection[key];
		    }
	    }

	    return permanentLinkUrlBuilder;
    }
}
