/*
 * Rejects a string that CultureInfoHelper.IsValidName does not accept as a locale name, while null
 * and non-string values pass.
 */
using System.ComponentModel.DataAnnotations;

namespace Dalnonix.Cms.Forms.Core.Content.Models.DataAnnotations;

[AttributeUsage(validOn: AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter, AllowMultiple = false)]
internal sealed class LocaleAttribute : ValidationAttribute
{
    protected override ValidationResult? IsValid(object value, ValidationContext validationContext)
    {
        var str = value as string;
        // An empty string is not skipped here and goes to IsValidName like any other string.
        if (str is not null && !CultureInfoHelper.IsValidName(str, true))
        {
            return new ValidationResult(
                errorMessage: $"The provided locale '{str}' is invalid. Locale must be a valid IETF BCP-47 language tag.",
                memberNames: validationContext.MemberNames());
        }

        return ValidationResult.Success;
    }
}
