/*
 * Runs one headless form submission from start to end and reports every outcome in a
 * `SubmitFormResult` instead of throwing. The steps run in order: the submittable and ownership
 * check, mapping fields into the engine's format, building the `Submission`, validation, and
 * finally post-submission actors and saving. Each failing step returns early with its messages.
 * `ValidationFail` is set only for validation errors, and `SubmissionKey` and `Success` are set
 * only when every step succeeds. All work goes through the adapter and the mapper, sharing the
 * current `HttpContext`.
 */
using EPiServer.Forms.Core.Internal;
using EPiServer.Forms.Helpers.Internal;
using EPiServer.Forms.Implementation.Elements;
using Microsoft.AspNetCore.Http;
using Dalnonix.Cms.Forms.Core.Model;

namespace Dalnonix.Cms.Forms.Core;

internal sealed class FormSubmissionService
{
    internal const string GenericExceptionMessage = "Some error occured! Failed to validate the submission data.";
    private readonly FormMapper _formMapper;
    private readonly FormSubmissionMapper _formSubmissionMapper;
    private readonly FormSubmissionAdapter _formSubmissionAdapter;
    private readonly IHttpContextAccessor _httpContextAccessor;

    public FormSubmissionService(
        FormMapper formMapper,
        FormSubmissionMapper formSubmissionMapper,
        FormSubmissionAdapter formSubmissionAdapter,
        IHttpContextAccessor httpContextAccessor
    )
    {
        _formMapper = formMapper;
        _formSubmissionMapper = formSubmissionMapper;
        _formSubmissionAdapter = formSubmissionAdapter;
        _httpContextAccessor = httpContextAccessor;
    }

    public async Task<SubmitFormResult> TryProcessSubmissionDataAsync(FormSubmission formSubmission,
        FormContainerBlock epiForm)
    {
        var submissionResult = new SubmitFormResult();
        var httpContext = _httpContextAccessor.HttpContext;
        // Outside an HTTP request there is no context, and the call throws before any work is
        // done.
        ArgumentNullException.ThrowIfNull(httpContext, nameof(httpContext));

        // The check runs before mapping, so a rejected form leaves `formSubmission.Fields` as the
        // caller sent them.
        ValidateFormSubmittableStatus(epiForm, formSubmission, httpContext, out var errMessage);
        if (!string.IsNullOrEmpty(errMessage))
        {
            submissionResult.Messages.Add(new SubmitFormMessage(errMessage));
            return submissionResult;
        }

        // `Fields` is replaced by the internal dictionary that includes the `__Form` keys. Every
        // later adapter call reads this replaced set.
        formSubmission.Fields = _formSubmissionMapper.MapSubmissionDataToInternal(formSubmission);
        var submissionData =
            _formSubmissionAdapter.GetSubmissionData(formSubmission, epiForm, httpContext);
        if (submissionData == null)
        {
            // This returns with `Success` false and no messages, so the caller gets no detail for
            // this case.
            return submissionResult;
        }

        if (!_formSubmissionAdapter.TryProcessingSubmissionData(formSubmission, epiForm, submissionData,
                httpContext,
                out var validationInfo))
        {
            foreach (var validationResult in validationInfo)
            {
                // Generic errors are not tied to an element, so they are reported under the
                // helper's name with no path.
                if (validationResult.IsGenericError)
                {
                    /*
                     * Sample JSON.
                     * {
                     *  "validationAttribute": "DataSubmissionHelper",
                     *  "validationMessage": "Some error occured! Failed to validate the submission data.",
                     *  "path": null,
                   * }
                     */
                    submissionResult.Messages.Add(new SubmitFormMessage(nameof(DataSubmissionHelper),
                        validationResult.ValidationMessage));
                    continue;
                }

                /*
                 * Sample JSON.
                 * {
                 *  "validationAttribute": "RequiredAttributeAdapter",
                 *  "validationMessage": "The First Name field is required.",
                 *  "path": "d64957f834304326830fa9f7224de3a1",
                 * }
                 */
                var validatorName = validationResult.Validator.GetTypeByName()?.Name ?? string.Empty;
                // The path is the invalid element's GUID in `N` format, which lets a client match
                // the message to its field.
                submissionResult.Messages.Add(new SubmitFormMessage(validatorName,
                    validationResult.ValidationMessage, validationResult.InvalidElement.ToString("N")));
            }

            // This flag separates validation failures from status and post-action failures, which
            // leave it false.
            submissionResult.ValidationFail = true;
            return submissionResult;
        }

        var (executingErrors, savedSubmissionKey, savedSubmission) =
            await _formSubmissionAdapter.TryExecutePostFormActionAsync(formSubmission, epiForm, submissionData,
                httpContext);
        
        // Post-action errors return without a key. `Success` and `ValidationFail` both stay false.
        if (executingErrors != null && executingErrors.Any())
        {
            foreach (var errorMessage in executingErrors)
            {
                submissionResult.Messages.Add(new SubmitFormMessage("PostSubmissionActor",
                    errorMessage));
            }

            return submissionResult;
        }

        submissionResult.SubmissionKey = savedSubmissionKey.ToString("N");
        submissionResult.Success = true;
        return submissionResult;
    }

    /// <summary>
    /// Adds an ownership rule on top of the engine's status check when a submission key is given.
    /// The stored submission must exist, and if it records a submitting user, the current user's
    /// name must match it. For example, a stored user of "editor1" with an anonymous caller, whose
    /// name is null, is rejected. A stored row with an empty user accepts any caller.
    /// </summary>
    private void ValidateFormSubmittableStatus(
        FormContainerBlock formContainer,
        FormSubmission formSubmission,
        HttpContext httpContext,
        out string? errMessage)
    {
        _formSubmissionAdapter.ValidateFormSubmittableStatus(formContainer, formSubmission, httpContext,
            out errMessage);
        // New submissions that have no key, and forms already rejected, skip the stored lookup.
        if (string.IsNullOrEmpty(formSubmission.SubmissionKey) || !string.IsNullOrEmpty(errMessage))
        {
            return;
        }

        // Check if incoming submit data is stored for the final submission, only being accepted if the submission ID is not empty
        var storedSubmission = _formSubmissionAdapter.GetStoredSubmissionData(formSubmission, httpContext)
            .FirstOrDefault();
        // A key that matches no stored row is rejected, so a client cannot continue a submission
        // that does not exist.
        if (storedSubmission == null)
        {
            errMessage = "Form submission data is invalid.";
            return;
        }
        
        if (storedSubmission?.Data is not null
            && storedSubmission.Data.TryGetValue("SYSTEMCOLUMN_SubmitUser", out var submitUser)
            && !string.IsNullOrEmpty(submitUser.ToString()))
        {
            if (httpContext.User.Identity?.Name != submitUser.ToString())
            {
                errMessage = "User is not allowed to operate submit to target submission data.";
            }
        }
    }
}
