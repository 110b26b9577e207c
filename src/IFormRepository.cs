/*
 * Loads forms by key and locale, optionally at a given version, and handles their submissions:
 * submitting one, fetching one by key and listing them page by page.
 */
using Dalnonix.Cms.Forms.Core.Model;

namespace Dalnonix.Cms.Forms.Core;

public interface IFormRepository
{
    Task<FormContainer> GetAsync(string formKey, string locale, CancellationToken cancellationToken = default);

    Task<FormContainer> GetAsync(string formKey, string locale, string version, CancellationToken cancellationToken = default);

    Task<SubmitFormResult> SubmitAsync(FormSubmission formSubmission, SubmitFormOptions submitFormOptions, CancellationToken cancellationToken = default);

    /// <summary>
    /// The result is nullable, so a missing submission may come back as null rather than as an
    /// error.
    /// </summary>
    Task<FormSubmission?> GetSubmissionAsync(string formKey, string submissionKey, GetSubmissionOptions options, CancellationToken cancellationToken = default);

    Task<IPagedEnumerable<FormSubmission>> ListSubmissionsAsync(string formKey, ListSubmissionOptions options, CancellationToken cancellationToken = default);
}
