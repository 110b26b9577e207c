/*
 * Carries one form: its key, locale, form-level settings, elements and localized texts. The
 * DefaultValue attributes only attach text as metadata and never set values, so a new instance
 * starts with an empty key and locale and empty collections. The JSON in those attributes shows
 * the expected shape in camelCase.
 */
using System.ComponentModel;
using System.Text.Json.Serialization;

namespace Dalnonix.Cms.Forms.Core.Model;
public class FormContainer
{
    [DefaultValue("41A07E4D3A634CC581F399CAAC75789C")]
    public string Key { get; init; } = string.Empty;

    /// <summary>
    /// Any keys are allowed and values are untyped; when System.Text.Json fills this dictionary the
    /// values arrive as JsonElement, so callers must convert them before use.
    /// </summary>
    [DefaultValue(@"
        {
            ""title"":"""",
            ""allowToStoreSubmissionData"":true,
            ""description"":"""",
            ""showSummarizedData"":false,
            ""confirmationMessage"":"""",
            ""resetConfirmationMessage"":"""",
            ""redirectToPage"":"""",
            ""submitSuccessMessage"":"""",
            ""allowAnonymousSubmission"":false,
            ""allowMultipleSubmission"":false,
            ""showNavigationBar"":false
        }
    ")]
    public Dictionary<string, object> Properties { get; set; } = new();

    /// <summary>
    /// The JSON here lists two entries in FormElement's shape, a text box and a submit button whose
    /// Localizations carry its label.
    /// </summary>
    [DefaultValue(@"
        [
            {
              ""key"": ""792139a38ef9466da23f9d44df27dc40"",
              ""contentType"": ""TextboxElementBlock"",
              ""displayName"": ""Text"",
              ""properties"": {
                ""label"": ""Text""
              },
              ""locale"": ""en"",
              ""localizations"": {}
            },
            {
              ""key"": ""97dd12c78d88450695dd231216c8dc1d"",
              ""contentType"": ""SubmitButtonElementBlock"",
              ""displayName"": ""Submit button"",
              ""properties"": {
                ""label"": ""Submit""
              },
              ""locale"": ""en"",
              ""localizations"": {
                ""label"": ""Submit""
              }
            }
        ]
    ")]
    public IEnumerable<FormElement> FormElements { get; set; } = new List<FormElement>();

    [DefaultValue("en")]
    public string Locale { get; init; } = string.Empty;

    [DefaultValue(@"
        {
            ""allowAnonymousSubmissionErrorMessage"":""You must be logged in to submit this form. If you are logged in and still cannot post, make sure 'Do not track' in your browser settings is disabled."",
            ""allowMultipleSubmissionErrorMessage"":""You already submitted this form.""
        }
    ")]
    public Dictionary<string, string> Localizations { get; set; } = new();

}
