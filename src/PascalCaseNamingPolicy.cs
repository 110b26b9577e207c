/*
 * Turns property names into PascalCase JSON names: the name is split on underscores, hyphens and
 * spaces, each part gets an uppercase first letter, and the parts are joined, so "first_name"
 * becomes "FirstName".
 */
using System.Text.Json;

namespace Dalnonix.Cms.Forms.Core;

/// <summary>
/// JSON naming policy that uses PascalCase for properties.
/// </summary>
public class PascalCaseNamingPolicy : JsonNamingPolicy
{
    public override string ConvertName(string name)
    {
        // Null or empty names pass through unchanged.
        if (string.IsNullOrEmpty(name))
            return name;

        // Convert first character to uppercase for PascalCase
        var parts = name.Split(new[] { '_', '-', ' ' }, StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < parts.Length; i++)
        {
            var part = parts[i];
            if (part.Length > 0)
            {
                // Only the first letter changes; the rest of each part keeps its casing, so
                // "userId" becomes "UserId".
                parts[i] = char.ToUpperInvariant(part[0]) + part.Substring(1);
            }
        }
        return string.Concat(parts);
    }
}
