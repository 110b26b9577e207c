/*
 * Text keys for the states of a content version, from draft through review and scheduling to
 * published.
 */
namespace Dalnonix.Cms.Forms.Core.Content.Models;

internal static class VersionStatusKey
{
    public const string Draft = "draft";
    public const string Ready = "ready";
    public const string Published = "published";
    /// <summary>
    /// The key is "previous", not the constant's name.
    /// </summary>
    public const string PreviouslyPublished = "previous";
    public const string Scheduled = "scheduled";
    public const string Rejected = "rejected";
    public const string InReview = "inReview";

    /// <summary>
    /// Lower-case copies; only InReview differs from the main keys, as "inreview".
    /// </summary>
    internal static class Lowered
    {
        public const string Draft = "draft";
        public const string Ready = "ready";
        public const string Published = "published";
        public const string PreviouslyPublished = "previous";
        public const string Scheduled = "scheduled";
        public const string Rejected = "rejected";
        public const string InReview = "inreview";
    }
}
