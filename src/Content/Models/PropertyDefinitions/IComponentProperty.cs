/*
 * A property holding a component of a given content type, written at order -99, before the members
 * that have the default order.
 */
using System.Text.Json.Serialization;

namespace Dalnonix.Cms.Forms.Core.Content.Models.PropertyDefinitions;

internal interface IComponentProperty : IContentTypeProperty
{
    [JsonPropertyOrder(-99)]
    string? ContentType { get; }
}
