using System.ComponentModel.DataAnnotations;

namespace Dalnonix.Cms.Forms.Core.Content.Models.DataAnnotations;

[AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
internal class NonNegativeAttribute : ValidationAttribute
{
    /// <summary>
    /// {0} is filled with the display name, for example "The value of Count must be a non negative
    /// number."
    /// </summary>
    private static readonly string DefaultErrorMessage = "The value of {0} must be a non negative number.";

    public NonNegativeAttribute()
        : base(DefaultErrorMessage)
    {
    }

    /// <summary>
    /// Lets a caller supply its own message, and {0} in it still receives the display name.
    /// </summary>
    public NonNegativeAttribute(string errorMessage)
        : base(errorMessage)
    {
    }

    /// <summary>
    /// Fails int or double values below zero, while every other type, including null, long and
    /// decimal, passes.
    /// </summary>
    protected override ValidationResult? IsValid(object? value, ValidationContext validationContext)
    {
        if (value is int || value is double)
        {
            if (value is int numberInt)
            {
                if (numberInt < 0)
                {
                    return new ValidationResult(
                        errorMessage: FormatErrorMessage(validationContext.DisplayName),
                        memberNames: validationContext.MemberNames());
                }
            }
            else if (value is double numberDouble)
            {
                // Negative zero is not below zero and NaN compares false, so both pass.
                if (numberDouble < 0)
                {
                    return new ValidationResult(
                        errorMessage: FormatErrorMessage(validationContext.DisplayName),
                        memberNames: validationContext.MemberNames());
                }
            }
        }

        return ValidationResult.Success;
    }
}
