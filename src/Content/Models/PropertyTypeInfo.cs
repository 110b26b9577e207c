using Dalnonix.Cms.Forms.Core.Content.Models.PropertyDefinitions;

namespace Dalnonix.Cms.Forms.Core.Content.Models;

/// <summary>
/// Property type info model.
/// </summary>
/// <param name="Type">The <see cref="PropertyDataType"/> of the property.</param>
/// <param name="Format">The <see cref="PropertyFormatKey"/> of the property.</param>
/// <param name="ItemType">The <see cref="PropertyDataType"/> of the property items.</param>
/// <param name="ItemFormat">The <see cref="PropertyFormatKey"/> of the property items.</param>
/// <param name="ContentType">The content type.</param>
/// <param name="ItemContentType">The item content type.</param>
internal record struct PropertyTypeInfo(
    PropertyDataType Type = default,
    string? Format = default,
    PropertyDataType ItemType = default,
    string? ItemFormat = default,
    string? ContentType = default,
    string? ItemContentType = default);
