/*
 * Definition of a content type: its key, names, base type, source and sort order, the child types
 * it allows, its media file extensions, its audit times and its property schema.
 */
using Dalnonix.Cms.Forms.Core.Content.Models.PropertyDefinitions;
using System.Text.Json.Serialization;

namespace Dalnonix.Cms.Forms.Core.Content.Models;

internal interface IContentType
{
    string Key { get; }

    string? DisplayName { get; }

    string? Description { get; }

    ContentBaseType BaseType { get; }

    string Source { get; }

    int SortOrder { get; }

    IEnumerable<string>? MayContainTypes { get; }

    IEnumerable<string>? MediaFileExtensions { get; }

    DateTimeOffset Created { get; }

    DateTimeOffset LastModified { get; }

    string? LastModifiedBy { get; }

    /// <summary>
    /// Order 100 writes Properties after the members that have the default order of 0.
    /// </summary>
    [JsonPropertyOrder(100)]
    IReadOnlyDictionary<string, IContentTypeProperty> Properties { get; }
}
