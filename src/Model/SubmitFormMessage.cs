/*
 * One message in a submit result, optionally tied to a section and an identifier.
 */
namespace Dalnonix.Cms.Forms.Core.Model;

public class SubmitFormMessage
{
    public SubmitFormMessage() : this(string.Empty)
    {
    }

    /// <summary>
    /// Section and Identifier become empty strings here, while the three-argument form leaves
    /// Identifier null by default.
    /// </summary>
    public SubmitFormMessage(string message) : this(string.Empty, message, string.Empty)
    {
    }

    public SubmitFormMessage(string section, string message, string? identifier = null)
    {
        Section = section;
        Message = message;
        Identifier = identifier;
    }

    public string Section { get; init; }
    public string Message { get; init; }

    public string? Identifier { get; init; }
}
