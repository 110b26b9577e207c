/*
 * Produces lower camel case by dropping each hyphen, upper-casing the character after it and
 * lower-casing the first character. For example, "Form-key" becomes "FormKey" and then "formKey".
 */
using System.Text.Json;
using System.Text;

namespace Dalnonix.Cms.Forms.Core
{
  /// <summary>
  /// A naming policy that ensure all names are using lower-camel-case.
  /// </summary>
  public class CamelCaseNamingPolicy : JsonNamingPolicy
  {
    /// <inheritdoc />
    public override string? ConvertName(string? name)
    {
      // Null and empty names are returned unchanged.
      if (string.IsNullOrEmpty(name))
        return name;

      var stringBuilder = new StringBuilder();
      bool useUpperCase = false;
      foreach (char c in name)
      {
        if (c == '-')
        {
          useUpperCase = true;
          continue;
        }

        stringBuilder.Append(useUpperCase ? char.ToUpperInvariant(c) : c);
        useUpperCase = false;
      }

      stringBuilder[0] = char.ToLowerInvariant(stringBuilder[0]);

      return stringBuilder.ToString();
    }
  }
}
