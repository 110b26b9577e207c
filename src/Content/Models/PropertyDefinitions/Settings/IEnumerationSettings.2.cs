using System.Collections.Generic;

namespace Dalnonix.Cms.Forms.Core.Content.Models.PropertyDefinitions.Settings;

/// <summary>
/// Represents enumeration constraints.
/// </summary>
internal interface IEnumerationSettings
{
    /// <summary>
    /// Gets the possible values.
    /// </summary>
    IReadOnlyDictionary<string, string>? StringValues { get; }
}
