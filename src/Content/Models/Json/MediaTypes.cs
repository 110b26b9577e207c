/*
 * Defines the vendor media type strings and parsed header values for them, so HTTP code can set
 * Accept or Content-Type headers without parsing again.
 */
namespace Dalnonix.Cms.Forms.Core.Content.Models.Json;

internal static class MediaTypes
{
    public const string EpiserverData = "application/vnd.episerver.cms.data";
    public const string Manifest = "application/vnd.dalnonix.cms.preview1.manifest+json";

    public const string JsonWithSchema = "application/vnd.dalnonix.cms.preview1.includeSchema+json";
    /// <summary>
    /// Parsed once at type initialization with an explicit UTF-8 charset parameter, while the other
    /// two header values carry no charset.
    /// </summary>
    public static readonly System.Net.Http.Headers.MediaTypeWithQualityHeaderValue JsonWithSchemaMediaType =
        System.Net.Http.Headers.MediaTypeWithQualityHeaderValue.Parse($"{JsonWithSchema}; charset=utf-8");

    public static readonly System.Net.Http.Headers.MediaTypeWithQualityHeaderValue EpiserverDataMediaType =
        System.Net.Http.Headers.MediaTypeWithQualityHeaderValue.Parse(EpiserverData);

    public static readonly System.Net.Http.Headers.MediaTypeWithQualityHeaderValue ManifestMediaType =
        System.Net.Http.Headers.MediaTypeWithQualityHeaderValue.Parse(Manifest);
}
