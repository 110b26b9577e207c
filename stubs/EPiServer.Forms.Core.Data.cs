/*
 * A plain in-memory stand-in for the CMS host, written from this project's call sites: the one
 * submission store, which DataSubmissionHelper writes and IFormDataRepository reads.
 */
using EPiServer.Forms.Core.Models;

namespace EPiServer.Forms.Core.Data;

public interface IFormDataRepository
{
    IEnumerable<Submission> GetSubmissionData(FormIdentity formIden, string[] submissionIds);

    IEnumerable<Submission> GetSubmissionData(FormIdentity formIden, DateTime beginDate, DateTime endDate, bool finalizedOnly);
}

/// <summary>
/// Submissions by form GUID, in the order they were first saved. A submission's language is its
/// SYSTEMCOLUMN_Language; readers get copies.
/// </summary>
public class FormDataRepository : IFormDataRepository
{
    private readonly List<(Guid Form, Submission Submission)> _submissions = [];

    /// <summary>
    /// Replaces the stored submission of that form with the same Id, or adds it.
    /// </summary>
    public void Save(Guid formGuid, Submission submission)
    {
        lock (_submissions)
        {
            var index = _submissions.FindIndex(s => s.Form == formGuid && s.Submission.Id == submission.Id);
            var copy = Copy(submission);
            if (index < 0)
            {
                _submissions.Add((formGuid, copy));
            }
            else
            {
                _submissions[index] = (formGuid, copy);
            }
        }
    }

    public IEnumerable<Submission> GetSubmissionData(FormIdentity formIden, string[] submissionIds)
    {
        var ids = submissionIds.Select(id => Guid.TryParse(id, out var guid) ? guid : Guid.Empty).ToHashSet();
        return Find(formIden, s => Guid.TryParse(s.Id, out var id) && ids.Contains(id));
    }

    public IEnumerable<Submission> GetSubmissionData(FormIdentity formIden, DateTime beginDate, DateTime endDate, bool finalizedOnly)
        => Find(formIden, s => Value(s, "SYSTEMCOLUMN_SubmitTime") is DateTime time && time >= beginDate && time <= endDate &&
            (!finalizedOnly || Value(s, "SYSTEMCOLUMN_FinalizedSubmission") is true));

    private List<Submission> Find(FormIdentity formIden, Func<Submission, bool> match)
    {
        lock (_submissions)
        {
            return _submissions
                .Where(s => s.Form == formIden.Guid && match(s.Submission) &&
                    (string.IsNullOrEmpty(formIden.Language) || string.Equals(Value(s.Submission, "SYSTEMCOLUMN_Language") as string, formIden.Language, StringComparison.OrdinalIgnoreCase)))
                .Select(s => Copy(s.Submission))
                .ToList();
        }
    }

    private static object? Value(Submission submission, string key) => submission.Data.TryGetValue(key, out var value) ? value : null;

    private static Submission Copy(Submission submission) => new() { Id = submission.Id, Data = new Dictionary<string, object>(submission.Data) };
}
