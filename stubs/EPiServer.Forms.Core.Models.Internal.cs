/*
 * A plain in-memory stand-in for the CMS host, written from this project's call sites: one failed
 * check of submitted data.
 */
namespace EPiServer.Forms.Core.Models.Internal;

/// <summary>
/// A generic error belongs to the whole submission; otherwise InvalidElement is the GUID of the
/// element whose value failed the validator named by its full type name.
/// </summary>
public class ValidationInfo
{
    public string Validator { get; set; } = "";

    public string ValidationMessage { get; set; } = "";

    public Guid InvalidElement { get; set; }

    public bool IsGenericError { get; set; }
}
