/*
 * Holds the data posted for one form: the target form key, locale, hosting page, a map of field
 * values, and step and finalization state, plus submitter details that the OpenAPI metadata marks
 * as read-only.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;
using Dalnonix.Cms.Forms.Core.OpenApi;

namespace Dalnonix.Cms.Forms.Core.Model;

public sealed class FormSubmission
{
    /// <summary>
    /// Required rejects null or empty values; the JsonIgnore skips it only when null, since null is
    /// a string's default.
    /// </summary>
    [Required]
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingDefault)]
    public string FormKey { get; set; } = string.Empty;
    public bool IsFinalized { get; set; }
    public string? SubmissionKey { get; set; }
    public string Locale { get; set; } = string.Empty;
    public string HostedPageUrl { get; set; } = string.Empty;
    /// <summary>
    /// Accepted on input only and left out of output while null.
    /// </summary>
    [OpenApiMetadata(WriteOnly = true)]
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingDefault)]
    public int? CurrentStep { get; set; }
    [OpenApiMetadata(ReadOnly = true)]
    public string SubmittedUser { get; set; } = string.Empty;
    [OpenApiMetadata(ReadOnly = true)]
    public DateTime SubmittedTime { get; set; }

    [DefaultValue(@"
        {
            ""randomUuid1"":""filename.png, filename1.png"",
            ""randomUuid2"":""sampleText"",
            ""randomUuid3"":""01/01/2024""
        }
    ")]
    public IDictionary<string, object> Fields { get; set; } = new Dictionary<string, object>();
}
