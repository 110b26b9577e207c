/*
 * A plain in-memory stand-in for the CMS host, written from this project's call sites: a form's
 * elements and steps, and the checks and saving of a submission.
 */
using System.Collections.Specialized;
using EPiServer.Core;
using EPiServer.Forms.Core.Data;
using EPiServer.Forms.Core.Models;
using EPiServer.Forms.Core.Models.Internal;
using EPiServer.Forms.Core.Validation;
using EPiServer.Forms.Core.Validation.Internal;
using EPiServer.Forms.Implementation.Elements;
using EPiServer.Forms.Implementation.Elements.BaseClasses;
using EPiServer.Forms.Implementation.Validation;
using EPiServer.Framework.Localization;
using Microsoft.AspNetCore.Http;

namespace EPiServer.Forms.Core.Internal;

public class FormBusinessService(IContentLoader contentLoader)
{
    /// <summary>
    /// The elements of the form's ElementsArea in order, each in the form's language or its
    /// master language; items that can't be loaded are left out.
    /// </summary>
    public IEnumerable<IElementBlock> GetAllInnerFormElementBlocks(FormContainerBlock? formContainer)
        => (formContainer?.ElementsArea?.Items ?? [])
            .Select(item => contentLoader.TryGet(item.ContentLink, new LoaderOptions { LanguageLoaderOption.FallbackWithMaster(formContainer!.Language) }, out BlockData block) ? block as IElementBlock : null)
            .OfType<IElementBlock>()
            .ToList();

    /// <summary>
    /// Splits the elements into steps: each FormStepBlock starts a new step, and elements before
    /// the first one make the first step. The step blocks themselves are kept only when asked.
    /// </summary>
    public void BuildStepsAndElements(ref Form form, FormContainerBlock formContainer, bool keepStepBlocks)
    {
        form.Steps.Clear();
        foreach (var element in GetAllInnerFormElementBlocks(formContainer))
        {
            if (element is FormStepBlock || form.Steps.Count == 0)
            {
                form.Steps.Add(new Step());
            }

            if (element is not FormStepBlock || keepStepBlocks)
            {
                form.Steps[^1].Elements.Add(element);
            }
        }
    }
}

public class DataSubmissionHelper(FormDataRepository formDataRepository, IValidationService validationService, LocalizationService localizationService)
{
    private const string Messages = "/episerver/forms/messages/formsubmission/";

    /// <summary>
    /// Empty when the form may take a submission from this user; otherwise the localized reason:
    /// the form's stop-publish time is past, it needs a signed-in user, or it takes one finalized
    /// submission per user and this user has made one.
    /// </summary>
    public void ValidateFormSubmittableStatus(FormContainerBlock formContainer, string formGuid, string? submissionId, HttpContext httpContext, out string? errorMessage)
    {
        var user = httpContext.User.Identity;
        var signedIn = user?.IsAuthenticated == true;
        errorMessage =
            formContainer.StopPublish?.ToUniversalTime() <= DateTime.UtcNow ? localizationService.GetString(Messages + "formexpired")
            : !(formContainer.Form?.AllowAnonymousSubmission ?? formContainer.AllowAnonymousSubmission) && !signedIn ? localizationService.GetString(Messages + "requirelogin")
            : !formContainer.AllowMultipleSubmission && signedIn && HasFinalized(formContainer.Form?.FormGuid ?? formContainer.ContentGuid, user!.Name) ? localizationService.GetString(Messages + "denymultisubmit")
            : "";
    }

    private bool HasFinalized(Guid formGuid, string? userName)
        => formDataRepository.GetSubmissionData(new FormIdentity(formGuid, null), DateTime.MinValue, DateTime.MaxValue, true)
            .Any(s => s.Data.TryGetValue("SYSTEMCOLUMN_SubmitUser", out var user) && Equals(user, userName));

    /// <summary>
    /// Runs the validators of each posted element (its Validators string and those its type
    /// implies) on its value in the submission. With "__FormCurrentStepIndex" posted, only the
    /// elements of that step are checked, and a step the form lacks is a generic error.
    /// </summary>
    public bool TryProcessingSubmissionData(NameValueCollection fields, FormContainerBlock formContainer, Submission submission, out IEnumerable<ValidationInfo> validationInfo)
    {
        var steps = formContainer.Form?.Steps ?? [];
        var elements = steps.SelectMany(s => s.Elements);
        if (int.TryParse(fields["__FormCurrentStepIndex"], out var stepIndex))
        {
            if (stepIndex < 0 || stepIndex >= steps.Count)
            {
                validationInfo = [new ValidationInfo { IsGenericError = true, ValidationMessage = localizationService.GetString("/episerver/forms/viewmode/malformstepconfigruation") }];
                return false;
            }

            elements = steps[stepIndex].Elements;
        }

        var errors = new List<ValidationInfo>();
        foreach (var element in elements.OfType<ValidatableElementBlockBase>().Where(e => fields.AllKeys.Contains(e.FieldName)))
        {
            var value = submission.Data.TryGetValue(element.FieldName, out var data) ? data.ToString() : null;
            errors.AddRange(ValidatorsOf(element)
                .Where(validator => !validator.Validate(value, element))
                .Select(validator => new ValidationInfo { Validator = validator.GetType().FullName!, ValidationMessage = validator.BuildValidationModel(element).Message ?? "", InvalidElement = element.ContentGuid }));
        }

        validationInfo = errors;
        return errors.Count == 0;
    }

    private IEnumerable<ElementValidatorBase> ValidatorsOf(ValidatableElementBlockBase element)
    {
        var validators = validationService.CreateValidatorListFromRawString(element.Validators).ToList();
        Type[] implied = element switch
        {
            NumberElementBlock => [typeof(NumericValidator)],
            CaptchaElementBlock => [typeof(CaptchaValidator)],
            FileUploadElementBlock => [typeof(AllowedExtensionsValidator), typeof(MaxFileSizeValidator)],
            UrlElementBlock when !validators.Any(v => v is RegularExpressionValidator && !string.IsNullOrWhiteSpace((v.Model as RegularExpressionValidationModel)?.DotNetPattern)) => [typeof(UrlValidator)],
            _ => [],
        };
        return validators.Concat(validationService.CreateValidatorListFromRawString(string.Join("|||", implied.Select(t => t.FullName))));
    }

    /// <summary>
    /// Saves the submission under the given key, or a new one, into the store that
    /// IFormDataRepository reads. There are no post-submission actors here, so no errors.
    /// </summary>
    public Task<(IEnumerable<string> ExecutingErrors, Guid SubmissionKey, Submission SavedSubmission)> TryExecutePostFormActionAsync(
        FormContainerBlock formContainer, Submission submission, string? submissionId, FormIdentity formIden, HttpContext httpContext, bool isFinalized)
    {
        var key = Guid.TryParse(submissionId, out var given) ? given : Guid.NewGuid();
        submission.Id = key.ToString("N");
        submission.Data["SYSTEMCOLUMN_FinalizedSubmission"] = isFinalized;
        formDataRepository.Save(formIden.Guid, submission);
        return Task.FromResult<(IEnumerable<string>, Guid, Submission)>(([], key, submission));
    }
}
