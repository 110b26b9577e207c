/*
 * Validation attribute that rejects a non-blank string refused by ContentKey.IsValid, while null,
 * blank and non-string values pass.
 */
using System.ComponentModel.DataAnnotations;

namespace Dalnonix.Cms.Forms.Core.Content.Models.DataAnnotations;

[AttributeUsage(validOn: AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter, AllowMultiple = false)]
internal sealed class ContentKeyAttribute : ValidationAttribute
{
    protected override ValidationResult? IsValid(object? value, ValidationContext validationContext)
    {
        // Blank strings pass here, so a required key has to be enforced by another attribute.
        if (value is string str &&
            !string.IsNullOrWhiteSpace(str) &&
            !ContentKey.IsValid(str))
        {
            // The error is tied to the validated member's name when the context has one.
            return new ValidationResult(
                errorMessage: $"The provided content key '{str}' is invalid. The current version only supports keys formatted as a GUID (UUID).",
                memberNames: validationContext.MemberNames());
        }

        return ValidationResult.Success;
    }
}
