/*
 * A placed component with its display option and segments, plus the item's reference, name and
 * type.
 */
using System.Text.Json.Serialization;

namespace Dalnonix.Cms.Forms.Core.Content.Models;

internal interface IContentComponent
{
    /// <summary>
    /// Always writes Content to the JSON, even when the serializer options skip null or default
    /// values.
    /// </summary>
    [JsonIgnore(Condition = JsonIgnoreCondition.Never)]
    IContentData Content { get; }

    string DisplayOption { get; }

    IReadOnlyList<string> Segments { get; }

    string SegmentationGroup { get; }

    /// <summary>
    /// The globally unique identifier of the exportable content item.
    /// </summary>
    ContentReference Reference { get; }

    /// <summary>
    /// Name of the exportable content item.
    /// </summary>
    string Name { get; }

    /// <summary>
    /// The variant content type.
    /// </summary>
    string ContentType { get; }
}
