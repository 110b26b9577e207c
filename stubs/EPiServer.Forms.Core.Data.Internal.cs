/*
 * A plain in-memory stand-in for the CMS host, written from this project's call sites: field keys
 * of a stored submission written in the element-key convention.
 */
using EPiServer.Forms.Core.Models;

namespace EPiServer.Forms.Core.Data.Internal;

public static class SubmissionExtensions
{
    private const string FieldPrefix = "__field_";

    /// <summary>
    /// Rewrites each field key that names its element by a GUID in another format as "__field_"
    /// and the 32-digit GUID; keys already in that form stay as they are.
    /// </summary>
    public static void ToContentGuidConvention(this Submission submission)
    {
        foreach (var key in submission.Data.Keys.ToList())
        {
            if (key.StartsWith(FieldPrefix, StringComparison.Ordinal) && Guid.TryParse(key[FieldPrefix.Length..], out var guid) && key != FieldPrefix + guid.ToString("N"))
            {
                submission.Data[FieldPrefix + guid.ToString("N")] = submission.Data[key];
                submission.Data.Remove(key);
            }
        }
    }
}
