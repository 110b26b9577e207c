/*
 * Checks that a non-empty string compiles as a regular expression under ECMAScript options, and
 * returns the parser's message as the error when it does not.
 */
using System.ComponentModel.DataAnnotations;
using System.Text.RegularExpressions;

namespace Dalnonix.Cms.Forms.Core.Content.Models.DataAnnotations;

[AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
internal class EcmaRegexPatternAttribute : ValidationAttribute
{
    protected override ValidationResult? IsValid(object? value, ValidationContext validationContext)
    {
        if (value is string pattern && pattern.Length > 0)
        {
            try
            {
                // The compiled regex is discarded because only whether construction throws
                // matters; null and empty patterns are never compiled and pass.
                _ = new Regex(pattern, RegexOptions.ECMAScript);
            }
            catch (RegexParseException ex)
            {
                return new ValidationResult(
                    errorMessage: ex.Message,
                    memberNames: validationContext.MemberNames());
            }
        }

        return ValidationResult.Success;
    }
}
