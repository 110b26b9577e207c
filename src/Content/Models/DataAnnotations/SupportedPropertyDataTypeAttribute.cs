/*
 * Validates a PropertyDataType value, which must be set, must be a defined data type, and must not
 * be Array when the owning object is a list item. Null and values of other types pass.
 */
using System.ComponentModel.DataAnnotations;
using Dalnonix.Cms.Forms.Core.Content.Models.PropertyDefinitions;

namespace Dalnonix.Cms.Forms.Core.Content.Models.DataAnnotations;

[AttributeUsage(validOn: AttributeTargets.Property)]
internal class SupportedPropertyDataTypeAttribute : ValidationAttribute
{
    protected override ValidationResult? IsValid(object value, ValidationContext validationContext)
    {
        if (value is null)
        {
            return ValidationResult.Success;
        }

        if (value is PropertyDataType dataType)
        {
            // An owning object that implements IListPropertyItem makes the value an array's item
            // type, which changes the error messages and rules out nested arrays.
            var isArrayItemType = validationContext.ObjectInstance is IListPropertyItem;
            // The default value counts as not set and gives a required-type error.
            if (dataType == default)
            {
                if (isArrayItemType)
                {
                    return new ValidationResult(
                        errorMessage: $"The item data type is required for properties with data type '{PropertyDataType.Array}'.",
                        memberNames: validationContext.MemberNames());
                }

                return new ValidationResult(
                    errorMessage: "The property data type is required.",
                    memberNames: validationContext.MemberNames());
            }

            if (!PropertyDataType.IsDefined(dataType))
            {
                return new ValidationResult(
                    errorMessage: $"The type '{dataType}' does not match any known property data type.",
                    memberNames: validationContext.MemberNames());
            }

            // Array is rejected only on list items, so an array of arrays cannot be declared.
            if (isArrayItemType && dataType == PropertyDataType.Array)
            {
                return new ValidationResult(
                    errorMessage: $"The type '{dataType}' is not supported as item data type.",
                    memberNames: validationContext.MemberNames());
            }
        }

        return ValidationResult.Success;
    }
}
