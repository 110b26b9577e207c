/*
 * Loads forms through the in-process content repository and maps them to a FormContainer whose
 * element blocks are expanded. Stored submissions are read through the Forms data repository after
 * the form is found through the CMS content loader and the caller's right to read form data is
 * checked. Unless inactive fields are requested, submission fields are limited to those built from
 * the form's current ElementsArea. Submitting loads the form with drafts rejected, maps it to the
 * internal block and hands it to the submission service. Failure messages from that service become
 * typed exceptions.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EPiServer.Forms.Core.Data;
using EPiServer.Forms.EditView.Internal;
using EPiServer.Forms.Implementation.Elements;
using EPiServer.Framework.Localization;
using Dalnonix.Cms.Forms.Core.Content;
using Dalnonix.Cms.Forms.Core.Content.Models;
using Dalnonix.Cms.Forms.Core.Model;
using FormIdentity = EPiServer.Forms.Core.Models.FormIdentity;
using IContent = EPiServer.Core.IContent;
using IContentLoader = EPiServer.IContentLoader;
using SubmitFormResult = Dalnonix.Cms.Forms.Core.Model.SubmitFormResult;

namespace Dalnonix.Cms.Forms.Core
{
  internal class DefaultFormRepository : IFormRepository
  {
    private readonly InProcessContentRepository _contentRepository;
    private readonly FormMapper _formMapper;
    private readonly FormSubmissionMapper _formSubmissionMapper;
    private readonly FormSubmissionService _formSubmissionService;
    private readonly IFormDataRepository _formDataRepository;
    private readonly IContentLoader _epiContentLoader;
    private readonly LocalizationService _localizationService;
    private readonly ICurrentCultureContext _currentCultureContext;
    /// <summary>
    /// These are the localized texts the submission service reports for a missing, deleted or
    /// expired form, and SubmitAsync matches failures against them to raise not-found. They are
    /// looked up once here, while the restricted and login texts are looked up on each failure.
    /// </summary>
    private readonly string[] _notFoundInternalMessages;

    public DefaultFormRepository(
      FormMapper formMapper,
      FormSubmissionMapper formSubmissionMapper,
      FormSubmissionService formSubmissionService,
      InProcessContentRepository contentRepository,
      IFormDataRepository formDataRepository,
      IContentLoader epiContentLoader,
      LocalizationService localizationService,
      ICurrentCultureContext currentCultureContext)
    {
      _contentRepository = contentRepository;
      _formMapper = formMapper;
      _formSubmissionMapper = formSubmissionMapper;
      _formSubmissionService = formSubmissionService;
      _formDataRepository = formDataRepository;
      _epiContentLoader = epiContentLoader;
      _localizationService = localizationService;
      _currentCultureContext = currentCultureContext;

      _notFoundInternalMessages = new string[]{
        _localizationService.GetString("/episerver/forms/messages/formsubmission/thereisnoformguid"),
        _localizationService.GetString("/episerver/forms/messages/formsubmission/couldnotgetform"),
        _localizationService.GetString("/episerver/forms/messages/formsubmission/formdeleted"),
        _localizationService.GetString("/episerver/forms/messages/formsubmission/formexpired")};
    }

    /// <inheritdoc />
    public async Task<FormContainer> GetAsync(string formKey, string locale, CancellationToken cancellationToken)
    {
      // The public reads pass throwWhenDraft as false, so they never reject a draft; only
      // SubmitAsync asks for that check.
      return await GetAsync(formKey, locale, string.Empty, cancellationToken);
    }

    /// <inheritdoc />
    public async Task<FormContainer> GetAsync(string formKey, string locale, string version, CancellationToken cancellationToken)
    {
      return await GetAsync(formKey, locale, version, false, cancellationToken);
    }

    private async Task<FormContainer> GetAsync(string formKey, string locale, string version, bool throwWhenDraft, CancellationToken cancellationToken = default)
    {
      ArgumentNullException.ThrowIfNull(formKey, nameof(formKey));

      // A null locale or version becomes an empty string before the reference is built.
      ContentReference contentRef = new(formKey, locale ?? string.Empty, version ?? string.Empty);
      var localizedForm =
        await _contentRepository.GetAsync(contentRef, cancellationToken) ??
        throw new ResourceNotFoundException($"Unable to find form with key '{formKey}'{(string.IsNullOrEmpty(locale) ? "" : " in language " + locale)}.");

      // When the check is on, any status other than Published raises access-denied rather than
      // not-found.
      if (throwWhenDraft && localizedForm.Status != VersionStatus.Published)
      {
        throw new AccessDeniedException($"Unable to get draft form with key '{formKey}'{(string.IsNullOrEmpty(locale) ? "" : " in language " + locale)}.");
      }

      // This sets the shared culture context to the form's own locale before mapping, and the
      // setting stays in place after the method returns.
      _currentCultureContext.CurrentUICulture = new CultureInfo(localizedForm.Locale);

      var formContainer = _formMapper.MapFormContainer(localizedForm);

      // The raw ElementsArea references are dropped from the properties and replaced by the loaded
      // element contents.
      var formElementContents = await GetExpandedFormElementsAsync(localizedForm);
      formContainer.Properties.Remove("ElementsArea");
      formContainer.FormElements = formElementContents;

      return formContainer;
    }

    /// <inheritdoc />
    public async Task<FormSubmission> GetSubmissionAsync(string formKey, string submissionKey, GetSubmissionOptions options, CancellationToken cancellationToken = default)
    {
      ArgumentNullException.ThrowIfNull(formKey, nameof(formKey));
      ArgumentNullException.ThrowIfNull(submissionKey, nameof(submissionKey));
      ArgumentNullException.ThrowIfNull(options, nameof(options));
      // Guid.Parse throws FormatException for text that is not a GUID, and it accepts any standard
      // GUID format, not only the 32-digit form that IsValidKey requires.
      var formGuid = Guid.Parse(formKey);
      if (!_epiContentLoader.TryGet(formGuid, out IContent formContent))
      {
        throw new ResourceNotFoundException($"Unable to find form with key '{formKey}'.");
      }

      // Access is checked before any submission data is read, so a caller without rights learns
      // nothing about the submission.
      if (!HasUploadedDataViewAccess(formContent))
      {
        throw new AccessDeniedException($"Unable to view form submission with key '{submissionKey}' associated with form key '{formKey}'.");
      }

      var submissionData = _formDataRepository.GetSubmissionData(new FormIdentity(formGuid, options.Locale), new string[] { submissionKey, });

      // The set is built from the form version in the options' locale, and it is only used when
      // inactive fields are excluded.
      HashSet<string> activeFieldKeys = await GetActiveFieldKeysAsync(formKey, options.Locale);

      if (submissionData is null || !submissionData.Any())
      {
        throw new ResourceNotFoundException($"Unable to find submission data with key '{submissionKey}' associated with form key '{formKey}'.");
      }

      FormSubmission result = _formSubmissionMapper.MapToPublic(submissionData.First());
      // The key is written as 32 hex digits without hyphens, which is the format IsValidKey
      // accepts.
      result.FormKey = formGuid.ToString("N");

      // For example, if ElementsArea holds elements with keys A and B, a stored field "__field_C"
      // from an element since removed is dropped.
      if (!options.IncludeInactiveFields)
      {
        result.Fields = result.Fields
          .Where(data => activeFieldKeys.Contains(data.Key))
          .ToDictionary(t => t.Key, t => t.Value);
      }

      return result;
    }

    /// <inheritdoc />
    public async Task<IPagedEnumerable<FormSubmission>> ListSubmissionsAsync(string formKey, ListSubmissionOptions options, CancellationToken cancellationToken = default)
    {
      ArgumentNullException.ThrowIfNull(formKey, nameof(formKey));
      Guard.VerifyListOptions(options, nameof(options));

      var formGuid = Guid.Parse(formKey);

      var submissionResult = new List<FormSubmission>();
      IEnumerable<EPiServer.Forms.Core.Models.Submission> submissionData;
      HashSet<string> activeFieldKeys;

      if (!_epiContentLoader.TryGet(formGuid, out IContent formContent))
      {
        throw new ResourceNotFoundException($"Unable to find form with key '{formKey}'.");
      }

      if (!HasUploadedDataViewAccess(formContent))
      {
        throw new AccessDeniedException($"Unable to view submission data from form key '{formKey}'.");
      }

      // With no locales requested, a single query with a null language covers the whole date
      // range, and the field set comes from the form loaded with an empty locale.
      if (!options.Locales.Any())
      {
        submissionData = _formDataRepository.GetSubmissionData(
          new FormIdentity(formGuid, null),
          DateTime.MinValue,
          DateTime.MaxValue,
          options.FinalizedOnly);

        activeFieldKeys = await GetActiveFieldKeysAsync(formKey, null);

        submissionResult = submissionData
          .Select(data =>
          {
            FormSubmission result = _formSubmissionMapper.MapToPublic(data);
            result.FormKey = formGuid.ToString("N");

            if (!options.IncludeInactiveFields)
            {
              result.Fields = result.Fields
                 .Where(c => activeFieldKeys.Contains(c.Key))
                 .ToDictionary(t => t.Key, t => t.Value);
            }

            return result;
          })
          .ToList();
      }
      else
      {
        // Each locale is queried separately and filtered against that locale's own element set,
        // and the results are appended in the order the locales are given.
        foreach (var locale in options.Locales)
        {
          submissionData = _formDataRepository.GetSubmissionData(
            new FormIdentity(formGuid, locale),
            DateTime.MinValue,
            DateTime.MaxValue,
            options.FinalizedOnly);

          activeFieldKeys = await GetActiveFieldKeysAsync(formKey, locale);

          // The seed is the list accumulated so far, so every locale adds to the same list instead
          // of replacing it.
          submissionResult = submissionData.Aggregate(
            submissionResult,
            (result, data) =>
            {
              FormSubmission submission = _formSubmissionMapper.MapToPublic(data);
              submission.FormKey = formGuid.ToString("N");

              if (!options.IncludeInactiveFields)
              {
                submission.Fields = submission.Fields
                .Where(c => activeFieldKeys.Contains(c.Key))
                .ToDictionary(t => t.Key, t => t.Value);
              }

              result.Add(submission);
              return result;
            });
        }
      }

      // All submissions are loaded and mapped first, and paging then happens in memory with the
      // full list count as the total.
      return submissionResult.SlicePage(options);
    }

    /// <inheritdoc />
    public async Task<SubmitFormResult> SubmitAsync(FormSubmission formSubmission, SubmitFormOptions submitFormOptions, CancellationToken cancellationToken = default)
    {
      ArgumentNullException.ThrowIfNull(formSubmission, nameof(formSubmission));

      // Keys are checked in order: FormKey must be present, then well formed, and then
      // SubmissionKey is checked only when it is given.
      if (formSubmission.FormKey == null)
      {
        throw new InvalidModelException($"Submit data FAILED: Submission Form's Key is required", nameof(formSubmission.FormKey));
      }

      if (!IsValidKey(formSubmission.FormKey))
      {
        throw new InvalidModelException($"Submit data FAILED: Submission Form's Key must be valid", nameof(formSubmission.FormKey));
      }

      // A null or empty SubmissionKey is allowed; any other value must pass the same check as
      // FormKey.
      if (!string.IsNullOrEmpty(formSubmission.SubmissionKey) &&
          !IsValidKey(formSubmission.SubmissionKey))
      {
        throw new InvalidModelException($"Submit data FAILED: Submission Form's partial key must be valid", nameof(formSubmission.SubmissionKey));
      }

      //Load the form object
      FormContainer model = await GetAsync(formSubmission.FormKey, formSubmission.Locale, string.Empty, true, cancellationToken)
        ?? throw new ResourceNotFoundException(string.Format(CultureInfo.InvariantCulture, _localizationService.GetString("/episerver/forms/messages/formsubmission/couldnotgetform"), formSubmission.FormKey, formSubmission.Locale));

      //convert model to internal API
      FormContainerBlock form = _formMapper.MapFormToInternal(model)
        ?? throw new InvalidOperationException($"Submit data FAILED: could not Map to internal Form format with Id {formSubmission.FormKey}");

      // This runs against the internal block mapped from the published form container just loaded.
      SubmitFormResult result = await _formSubmissionService.TryProcessSubmissionDataAsync(formSubmission, form);

      if (!result.Success)
      {
        if (result.ValidationFail)
        {
          // Messages are grouped by their identifier, and those without one fall under the form
          // key. For example, two messages for one field plus one message with no identifier give
          // two entries.
          var errors = result.Messages
            .GroupBy(x => x.Identifier ?? formSubmission.FormKey)
            .ToDictionary(
                kv => kv.Key,
                kv => kv.Select(v => v.Message));

          throw new InvalidModelException($"Submit data FAILED: Fail to validate submission data")
          {
            Errors = new ModelErrorDictionary(errors),
          };
        }

        // Only the first message decides the outcome. It is tested in order for not-found, then
        // access-denied for restricted or not-allowed, then unauthorized for a required login, and
        // anything else becomes an invalid submit.
        string? message = result.Messages?.FirstOrDefault()?.Message;
        if (message != null)
        {
          // The test is whether a known text contains the received message, not whether the two
          // are equal.
          if (Array.Find(_notFoundInternalMessages, x => x.Contains(message)) != null)
          {
            throw new ResourceNotFoundException(message);
          }

          if (message.Equals(_localizationService.GetString("/episerver/forms/messages/formsubmission/formisrestricted"), StringComparison.OrdinalIgnoreCase) ||
              message.Equals("User is not allowed to operate submit to target submission data.", StringComparison.OrdinalIgnoreCase))
          {
            throw new AccessDeniedException(message);
          }

          if (message.Equals(_localizationService.GetString("/episerver/forms/messages/formsubmission/requirelogin"), StringComparison.OrdinalIgnoreCase))
          {
            throw new UnauthorizedException(message);
          }

          throw new InvalidSubmitOperationException(message);
        }

        throw new InvalidSubmitOperationException("Submit data FAILED: Something went wrong.");
      }

      // The success text is added after whatever messages the service already returned.
      result.Messages.Add(new SubmitFormMessage(_localizationService.GetString("/episerver/forms/messages/formsubmission/submitsuccess")));

      return result;
    }

    /// <summary>
    /// Builds the keys "__field_" plus each element key found in ElementsArea. A missing form or
    /// area gives an empty set, and when filtering is on that empty set drops every field.
    /// </summary>
    private async Task<HashSet<string>> GetActiveFieldKeysAsync(string formKey, string locale)
    {
      var fieldKeys = new HashSet<string>();
      var form = await _contentRepository.GetAsync(new ContentReference(formKey, locale ?? string.Empty));
      if (form != null && form.Properties.ContainsKey("ElementsArea"))
      {
        var areaProp = form.Properties["ElementsArea"] as IReadOnlyCollection<IContentComponent>;
        if (areaProp != null)
        {
          foreach (IContentComponent item in areaProp)
          {
            fieldKeys.Add($"__field_{item.Reference.Key}");
          }
        }
      }

      return fieldKeys;
    }

    /// <summary>
    /// Each element is loaded by key in the form's locale. Elements that cannot be loaded are left
    /// out without an error, and the rest are mapped together with the form's key and locale.
    /// </summary>
    private async Task<IEnumerable<FormElement>> GetExpandedFormElementsAsync(IContentItem formItem)
    {
      if (!formItem.Properties.ContainsKey("ElementsArea"))
        return new List<FormElement>();
      if (formItem.Properties["ElementsArea"] is not IReadOnlyCollection<IContentComponent> elementsArea)
        return new List<FormElement>();
      List<IContentItem> elementContentList = new();
      foreach (var element in elementsArea)
      {
        var elementContent = await _contentRepository.GetAsync(new ContentReference(element.Reference.Key, formItem.Locale));
        if (elementContent != null)
          elementContentList.Add(elementContent);
      }

      return _formMapper.MapFormElements(elementContentList, formItem.Key, formItem.Locale);
    }

    private bool HasUploadedDataViewAccess(IContent formContent)
    {
      return FormsExtensionsUI.HasAccessRightToReadFormData(formContent);
    }

    /// <summary>
    /// A key must be exactly 32 characters, parse in the hyphen-free "N" format and not be
    /// Guid.Empty, so a hyphenated 36-character GUID is rejected.
    /// </summary>
    private static bool IsValidKey(string? key)
    {
      return key != null &&
          key.Length == 32 &&
          Guid.TryParseExact(key, "N", out Guid result) &&
          Guid.Empty != result;
    }
  }
}
