namespace Dalnonix.Cms.Forms.Core;

/// <summary>
/// Specifies options used for retrieving a submission of a given form.
/// </summary>
public record GetSubmissionOptions
{
    /// <summary>
    /// Default options.
    /// </summary>
    public static readonly GetSubmissionOptions Default = new();

    /// <summary>
    /// Specifies the locale to use to retrieve the submission.
    /// </summary>
    public string? Locale { get; set; }

    /// <summary>
    /// Specifies whether inactive fields should also be returned.
    /// 
    /// Please note that inactive fields won't be returned in the form submission itself.
    /// </summary>
    public bool IncludeInactiveFields { get; set; }
}
