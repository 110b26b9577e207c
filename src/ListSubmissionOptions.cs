/*
 * Paging options for listing submissions, with `PageIndex` fixed at 0 when built. `Locales` always
 * holds its own array: a null constructor argument becomes an empty array, while setting it to
 * null in an initializer throws. `FinalizedOnly` starts from the constructor argument.
 * `Deconstruct` hides the base version and returns only these two values.
 */
namespace Dalnonix.Cms.Forms.Core;

/// <summary>
/// Specifies options used for listing submissions (fully) of a given form.
/// </summary>
/// <param name="Locales">Specifies which locales to use for listing submissions. If not specified only the master locale will be used.</param>
/// <param name="FinalizedOnly">Specifies if only finalized submissions should be returned.</param>
public record ListSubmissionOptions(IEnumerable<string>? Locales = null, bool FinalizedOnly = false) : ListOptions(PageIndex: 0)
{
    /// <summary>
    /// Default options.
    /// </summary>
    public new static readonly ListSubmissionOptions Default = new(Locales: null);

    /// <summary>
    /// Specifies the locales to use for listing submissions.
    /// </summary>
    public IEnumerable<string> Locales
    {
        get;
        // `ToArray` takes a snapshot, so later changes to the caller's sequence never reach the
        // options. Unlike the constructor argument, null throws here instead of becoming empty.
        init => field = value?.ToArray() ?? throw new ArgumentNullException(nameof(value));
    } = Locales?.ToArray() ?? Array.Empty<string>();

    /// <summary>
    /// Specifies whether or not only finalized submissions should be returned.
    /// </summary>
    public bool FinalizedOnly { get; set; } = FinalizedOnly;

    /// <summary>
    /// Specifies whether inactive fields should also be returned.
    /// 
    /// Please note that inactive fields won't be returned in the form submissions themselves.
    /// </summary>
    public bool IncludeInactiveFields { get; set; }

    /// <summary>
    /// Deconstructs an instance of <see cref="ListSubmissionOptions"/>.
    /// </summary>
    /// <param name="Locales">Is assigned the value of <see cref="Locales"/>.</param>
    /// <param name="FinalizedOnly">Is assigned the value of <see cref="FinalizedOnly"/>.</param>
    public new void Deconstruct(out IEnumerable<string> Locales, out bool FinalizedOnly)
        => (Locales, FinalizedOnly) = (this.Locales, this.FinalizedOnly);
}
