/*
 * Adapts a headless submission, held as a `FormSubmission` model instead of a posted form, to the
 * EPiServer Forms data services. Every public method except the status check first calls
 * `EnsureEPiServerFormsContext`, so the engine sees the `Accept-Form-Format` header and the form's
 * culture before it runs. `GetSubmissionData` also rewrites `Request.Form`, so field values from
 * the model look like posted form values to code that reads the request. Field dictionaries are
 * flattened into a `NameValueCollection`, the shape the engine's services take. The service calls
 * these members in a fixed order: status check, stored lookup, build, validate, then post-actions
 * and save.
 */
using System.Collections.Specialized;
using EPiServer.Forms;
using EPiServer.Forms.Core.Data;
using EPiServer.Forms.Core.Internal;
using EPiServer.Forms.Core.Models;
using EPiServer.Forms.Core.Models.Internal;
using EPiServer.Forms.EditView.Internal;
using EPiServer.Forms.Implementation.Elements;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Primitives;
using Dalnonix.Cms.Forms.Core.Model;

namespace Dalnonix.Cms.Forms.Core;

internal class FormSubmissionAdapter
{
    private readonly DataSubmissionService _dataSubmissionService;
    private readonly DataSubmissionHelper _dataSubmissionHelper;
    private readonly IFormDataRepository _formDataRepository;

    public FormSubmissionAdapter(
        DataSubmissionService dataSubmissionService,
        DataSubmissionHelper dataSubmissionHelper,
        IFormDataRepository formDataRepository
    )
    {
        _dataSubmissionService = dataSubmissionService;
        _dataSubmissionHelper = dataSubmissionHelper;
        _formDataRepository = formDataRepository;
    }

    public Submission? GetSubmissionData(
        FormSubmission formSubmission,
        FormContainerBlock epiForm,
        HttpContext httpContext
    )
    {
        // The context must be set before the request form is rebuilt and read. Both steps must run
        // before `GetSubmissionData` below, which receives the same `HttpContext`.
        EnsureEPiServerFormsContext(formSubmission, httpContext);
        EnsureFormFieldRequestData(formSubmission, httpContext);

        // Values are turned into strings with `ToString`, and null values stay null.
        // `ToNameValueCollection` always returns a new collection, so the null branch below is
        // reached only if that changes.
        var submissionFields = ToNameValueCollection(
            formSubmission.Fields.ToDictionary(x => x.Key, x => x.Value?.ToString())
        );
        if (submissionFields == null)
        {
            return null;
        }

        var submissionData = _dataSubmissionService.GetSubmissionData(
            submissionFields, epiForm, httpContext, formSubmission.IsFinalized, true);

        // With a key, the new data is merged with the stored submission through `GetFullDataForm`.
        // If the key is not a GUID, `TryParse` leaves `submissionGuid` as `Guid.Empty`.
        // `Guid.Parse` throws `FormatException` when `FormKey` is not a GUID.
        if (formSubmission.SubmissionKey != null)
        {
            Guid.TryParse(formSubmission.SubmissionKey, out var submissionGuid);
            return _dataSubmissionService.GetFullDataForm(
                new FormIdentity(Guid.Parse(formSubmission.FormKey), formSubmission.Locale),
                submissionGuid,
                submissionData,
                true
            );
        }

        return submissionData;
    }

    public virtual bool TryProcessingSubmissionData(
        FormSubmission formSubmission,
        FormContainerBlock epiForm,
        Submission submissionData,
        HttpContext httpContext,
        out IEnumerable<ValidationInfo> validationInfo)
    {
        EnsureEPiServerFormsContext(formSubmission, httpContext);

        var submissionFields = ToNameValueCollection(
            formSubmission.Fields.ToDictionary(x => x.Key, x => x.Value?.ToString())
        );
        // The null-forgiving operator relies on `ToNameValueCollection` never returning null.
        return _dataSubmissionHelper.TryProcessingSubmissionData(submissionFields!, epiForm, submissionData, out validationInfo);
    }

    public async Task<(IEnumerable<string> ExecutingErrors, Guid SubmissionKey, Submission SavedSubmission)> TryExecutePostFormActionAsync(
        FormSubmission formSubmission,
        FormContainerBlock epiForm,
        Submission submissionData,
        HttpContext httpContext)
    {
        EnsureEPiServerFormsContext(formSubmission, httpContext);
        // The record is given the caller's key, which may be null, so the helper works on the same
        // id it was sent under.
        submissionData.Id = formSubmission.SubmissionKey;
        return await _dataSubmissionHelper.TryExecutePostFormActionAsync(
            epiForm,
            submissionData,
            formSubmission.SubmissionKey,
            new FormIdentity(new Guid(formSubmission.FormKey), formSubmission.Locale),
            httpContext,
            formSubmission.IsFinalized
        );
    }

    /// <summary>
    /// This is a pass-through: the helper's rejection text comes back in `errMessage`, and it is
    /// null or empty when the form can be submitted.
    /// </summary>
    public void ValidateFormSubmittableStatus(
        FormContainerBlock epiForm,
        FormSubmission formSubmission,
        HttpContext httpContext,
        out string? errMessage)
    {
        _dataSubmissionHelper.ValidateFormSubmittableStatus(epiForm, formSubmission.FormKey,
            formSubmission.SubmissionKey, httpContext, out errMessage);
    }

    public IEnumerable<Submission> GetStoredSubmissionData(
        FormSubmission formSubmission,
        HttpContext httpContext)
    {
        EnsureEPiServerFormsContext(formSubmission, httpContext);

        var formGuid = Guid.Parse(formSubmission.FormKey);
        // The lookup uses only this one key. The null-forgiving operator holds because the service
        // calls this only after checking that `SubmissionKey` is not empty.
        return _formDataRepository.GetSubmissionData(
            new FormIdentity(formGuid, formSubmission.Locale),
            [formSubmission.SubmissionKey!]
        );
    }

    private static void EnsureEPiServerFormsContext(FormSubmission formSubmission, HttpContext httpContext)
    {
        // The header is added only when it is absent, so a value sent by the client is kept.
        if (!httpContext.Request.Headers.ContainsKey("Accept-Form-Format"))
        {
            httpContext.Request.Headers.TryAdd("Accept-Form-Format",
                "ContentGuid");
        }

        // The UI culture follows the submission's locale, so messages from the engine, such as
        // validation texts, come out in that language.
        FormsExtensionsUI.SetCurrentUICultureDependOnFormLanguage(formSubmission.Locale);
    }

    private static void EnsureFormFieldRequestData(FormSubmission formSubmission, HttpContext httpContext)
    {
        // Reading `Request.Form` on a JSON request throws in ASP.NET Core, so JSON requests start
        // from an empty set. Form posts start from a copy of the posted fields.
        var formCollection = httpContext.Request.HasJsonContentType()
            ? new Dictionary<string, StringValues>()
            : new Dictionary<string, StringValues>(
                httpContext.Request.Form?.ToDictionary(x => x.Key, x => x.Value)!);

        foreach (var pair in formSubmission.Fields)
        {
            // A posted value wins over a model field with the same key. Only keys that are missing
            // are filled in from the model.
            if (!formCollection.ContainsKey(pair.Key))
            {
                formCollection.Add(pair.Key, pair.Value?.ToString()!);
            }
        }

        // Uploaded files are carried over for form posts only. JSON requests get a collection with
        // no files.
        httpContext.Request.Form = new FormCollection(formCollection,
            httpContext.Request.HasJsonContentType() ? null : httpContext.Request.Form?.Files);
    }

    private static NameValueCollection? ToNameValueCollection(IDictionary<string, string?> dict)
    {
        // Folds each pair into one new collection. Keys come from a dictionary, so each key gets
        // exactly one value, and null values are added as null.
        return dict.Aggregate(new NameValueCollection(),
            (seed, current) =>
            {
                seed.Add(current.Key, current.Value);
                return seed;
            });
    }
}
