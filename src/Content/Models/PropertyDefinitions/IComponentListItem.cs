/*
 * A list item naming its component type, written early in the JSON at order -98.
 */
using System.Text.Json.Serialization;

namespace Dalnonix.Cms.Forms.Core.Content.Models.PropertyDefinitions;

internal interface IComponentListItem : IListPropertyItem
{
    [JsonPropertyOrder(-98)]
    string? ContentType { get; }
}
