/*
 * Reports a submit outcome through messages, success and validation flags, and the submission key.
 */
using System.ComponentModel;
using System.Text.Json.Serialization;

namespace Dalnonix.Cms.Forms.Core.Model;

public sealed class SubmitFormResult
{
    public ICollection<SubmitFormMessage> Messages { get; init; } = new List<SubmitFormMessage>();
    public bool Success { get; set; }
    [DefaultValue(false)]
    public bool ValidationFail { get; set; }
    public string SubmissionKey { get; set; } = string.Empty;

    /// <summary>
    /// Builds a new instance on each read, with Success false and one cancellation message.
    /// </summary>
    [JsonIgnore]
    public static SubmitFormResult Canceled => new()
    {
        Messages = new List<SubmitFormMessage>() { new("The submit operator has been canceled.") }
    };
}
