/*
 * Converts submissions between the public `FormSubmission` model and the data shapes EPiServer
 * Forms uses. Going inward, field values are copied and the hidden system keys the engine reads
 * are added: step index, form GUID, language and hosted page. Going outward, a stored `Submission`
 * keeps only its `__field_` entries as fields, and its system columns become typed properties. The
 * hosted page is a URL in the public model and a content id inside, and it is resolved through
 * `IUrlResolver` in both directions.
 */
using System.Globalization;
using EPiServer;
using EPiServer.Core;
using EPiServer.Data;
using EPiServer.Forms.Core;
using EPiServer.Forms.Core.Data.Internal;
using EPiServer.Forms.Core.Models;
using EPiServer.Web.Routing;
using Dalnonix.Cms.Forms.Core.Model;
using ContentReference = EPiServer.Core.ContentReference;

namespace Dalnonix.Cms.Forms.Core;

internal class FormSubmissionMapper(IUrlResolver epiUrlResolver)
{
    // mapping to internal for usage of strongly typed mapping
    public IDictionary<string, object?> MapSubmissionDataToInternal(FormSubmission formSubmission)
    {
        var data = new Dictionary<string, object?>();
        // A URL that routes to no content gives an empty string, and that empty string is stored
        // as the hosted page.
        var formHostedPageId = GetPageIdFromURL(formSubmission.HostedPageUrl);

        // add fields in form
        foreach (var pair in formSubmission.Fields)
        {
            // Field keys must not equal one of the four system keys added below, or the later
            // `Add` throws `ArgumentException`.
            data.Add(pair.Key, pair.Value);
        }

        // add attributes
        data.Add("__FormCurrentStepIndex", formSubmission.CurrentStep);
        data.Add("__FormGuid", formSubmission.FormKey);
        data.Add("__FormLanguage", formSubmission.Locale);
        data.Add("__FormHostedPage", formHostedPageId);

        return data;
    }

    public FormSubmission MapToPublic(Submission submission)
    {
        var result = new FormSubmission();
        // This runs on the input before any key is read, so the loop sees the keys as this call
        // leaves them.
        submission.ToContentGuidConvention();

        // The key is set only when `Id` parses. The `N` format gives 32 hex digits with no
        // hyphens.
        if (Identity.TryParse(submission.Id, out var identity))
        {
            result.SubmissionKey = identity.ExternalId.ToString("N");
        }

        foreach (var key in submission.Data.Keys)
        {
            // fields
            if (key.StartsWith("__field_", StringComparison.InvariantCulture))
                result.Fields.Add(key, submission.Data[key]);

            // attributes
            switch (key)
            {
                case "SYSTEMCOLUMN_Language":
                    result.Locale = (string)submission.Data[key];
                    break;
                case "SYSTEMCOLUMN_HostedPage":
                    result.HostedPageUrl =
                        GetPageURLFromId((string)submission.Data[key], (string)submission.Data["SYSTEMCOLUMN_Language"]);
                    break;
                case "SYSTEMCOLUMN_FinalizedSubmission":
                    result.IsFinalized = (bool)submission.Data[key];
                    break;
                case "SYSTEMCOLUMN_SubmitTime":
                    result.SubmittedTime = (DateTime)submission.Data[key];
                    break;
                case "SYSTEMCOLUMN_SubmitUser":
                    result.SubmittedUser = (string)submission.Data[key];
                    break;
                default:
                    break;
            }
        }

        return result;
    }

    private string GetPageIdFromURL(string url)
    {
        // The content id is formatted with the invariant culture, so page 42 always becomes "42"
        // whatever the thread culture is.
        return epiUrlResolver.Route(new UrlBuilder(url))?.Content
            ?.ContentLink.ID.ToString(CultureInfo.InvariantCulture) ?? string.Empty;
    }

    private string GetPageURLFromId(string contentIdData, string locale)
    {
        // A hosted-page value that is not an integer maps to an empty URL instead of throwing.
        if (!int.TryParse(contentIdData, out var pageId))
        {
            return string.Empty;
        }

        // `ForceAbsolute` returns a full URL with scheme and host, which suits callers outside the
        // site.
        return epiUrlResolver.GetUrl(new ContentReference(pageId), locale,
            new UrlResolverArguments { ForceAbsolute = true });
    }
}
