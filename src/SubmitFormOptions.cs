namespace Dalnonix.Cms.Forms.Core;

/// <summary>
/// Specifies options used for submission of data for a given form.
/// </summary>
public record SubmitFormOptions
{
    /// <summary>
    /// Default options.
    /// </summary>
    public static readonly SubmitFormOptions Default = new();
}
