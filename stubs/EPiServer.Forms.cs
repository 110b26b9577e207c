/*
 * A plain in-memory stand-in for the CMS host, written from this project's call sites: building a
 * form's Submission from posted values and merging it with the stored one.
 */
using System.Collections.Specialized;
using EPiServer.Forms.Core.Data;
using EPiServer.Forms.Core.Models;
using EPiServer.Forms.Implementation.Elements;
using EPiServer.Forms.Implementation.Elements.BaseClasses;
using Microsoft.AspNetCore.Http;

namespace EPiServer.Forms;

public class DataSubmissionService(IFormDataRepository formDataRepository)
{
    /// <summary>
    /// Takes the posted value of each element of the form's steps; with system columns, adds the
    /// language and hosted page posted under "__FormLanguage" and "__FormHostedPage", the
    /// finalized flag, the time and the signed-in user's name (empty for an anonymous user).
    /// </summary>
    public Submission GetSubmissionData(NameValueCollection fields, FormContainerBlock form, HttpContext httpContext, bool isFinalized, bool includeSystemColumns)
    {
        var submission = new Submission();
        foreach (var element in (form.Form?.Steps ?? []).SelectMany(s => s.Elements).OfType<ElementBlockBase>().Where(e => fields.AllKeys.Contains(e.FieldName)))
        {
            submission.Data[element.FieldName] = fields[element.FieldName] ?? "";
        }

        if (includeSystemColumns)
        {
            var user = httpContext.User.Identity;
            submission.Data["SYSTEMCOLUMN_Language"] = fields["__FormLanguage"] ?? form.Language.Name;
            submission.Data["SYSTEMCOLUMN_HostedPage"] = fields["__FormHostedPage"] ?? "";
            submission.Data["SYSTEMCOLUMN_FinalizedSubmission"] = isFinalized;
            submission.Data["SYSTEMCOLUMN_SubmitTime"] = DateTime.UtcNow;
            submission.Data["SYSTEMCOLUMN_SubmitUser"] = user?.IsAuthenticated == true ? user.Name ?? "" : "";
        }

        return submission;
    }

    /// <summary>
    /// The stored submission of that key with the new values laid over it (empty new values left
    /// out when asked), or the new data alone when nothing is stored under the key.
    /// </summary>
    public Submission GetFullDataForm(FormIdentity formIden, Guid submissionId, Submission newData, bool skipEmptyValues)
    {
        var stored = formDataRepository.GetSubmissionData(formIden, [submissionId.ToString()]).FirstOrDefault();
        if (stored is null)
        {
            return newData;
        }

        foreach (var (key, value) in newData.Data.Where(d => !skipEmptyValues || d.Value is not ""))
        {
            stored.Data[key] = value;
        }

        return stored;
    }
}
