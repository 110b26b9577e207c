/*
 * A group of properties with its key, display name, source and sort order.
 */
namespace Dalnonix.Cms.Forms.Core.Content.Models;

internal interface IPropertyGroup
{
    string Key { get; }

    string? DisplayName { get; }

    string? Source { get; }

    int SortOrder { get; }
}
