/*
 * Validates that a property's value is strictly greater than another property's value on the same
 * object, with the other property looked up by name through reflection. Supported types are
 * DateTimeOffset, int and double, both values must share a runtime type, and a null on either side
 * passes. The error names both properties and uses the other property's Display name when it has
 * one.
 */
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Reflection;

namespace Dalnonix.Cms.Forms.Core.Content.Models.DataAnnotations;

[AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
internal class GreaterThanAttribute : ValidationAttribute
{
    private const string DefaultErrorMessage = "The {0} field must be greater than the {1} field.";

    public GreaterThanAttribute(string otherProperty)
        : base(DefaultErrorMessage)
    {
        OtherProperty = otherProperty ?? throw new ArgumentNullException(nameof(otherProperty));
    }

    /// <summary>
    /// Requiring a context makes the validator supply the object instance, which is needed to read
    /// the other property.
    /// </summary>
    public override bool RequiresValidationContext => true;

    public string OtherProperty { get; }

    /// <summary>
    /// Filled on the first comparison and then reused for every later validation through this
    /// attribute instance.
    /// </summary>
    private string? OtherPropertyDisplayName { get; set; }

    public override string FormatErrorMessage(string name)
    {
        // {0} receives the validated field and {1} the other property's display name or, failing
        // that, its property name, for example "The End field must be greater than the Start
        // field."
        return string.Format(CultureInfo.CurrentCulture, ErrorMessageString, name, OtherPropertyDisplayName ?? OtherProperty);
    }

    protected override ValidationResult? IsValid(object value, ValidationContext validationContext)
    {
        // A name that matches no public property throws NotSupportedException instead of letting
        // the value pass.
        var otherProperty = validationContext.ObjectType.GetRuntimeProperty(OtherProperty)
            ?? throw new NotSupportedException($"The {nameof(GreaterThanAttribute)} was unable to find property '{OtherProperty}' on object '{validationContext.ObjectType.FullName}'.");

        if (otherProperty.GetIndexParameters().Length > 0)
        {
            throw new NotSupportedException($"The {nameof(GreaterThanAttribute)} does not support indexer properties.");
        }

        var otherPropertyValue = otherProperty.GetValue(validationContext.ObjectInstance, null);

        if (value is null || otherPropertyValue is null)
        {
            // If either property is null we treat it as valid in order not to duplicate
            // support for required validation, and since comparing to null does not make
            // much sense.
            return ValidationResult.Success;
        }

        // Comparing an int with a double, for example, throws instead of converting either side.
        if (value.GetType() != otherPropertyValue.GetType())
        {
            throw new NotSupportedException($"The {nameof(GreaterThanAttribute)} only supports properties of the same type.");
        }

        // Cache OtherPropertyDisplayName initialization and logic to skip as much of the
        // unnecessary work as possible.
        OtherPropertyDisplayName ??= GetDisplayNameForProperty(otherProperty);

        // Each branch succeeds only on a strict greater-than: a value of 5 against another value
        // of 5 fails, and 6 against 5 passes.
        if (value is DateTimeOffset offsetValue)
        {
            if (otherPropertyValue is not DateTimeOffset otherOffsetValue)
            {
                return null;
            }

            if (offsetValue > otherOffsetValue)
            {
                return ValidationResult.Success;
            }

            return new ValidationResult(
                errorMessage: FormatErrorMessage(validationContext.DisplayName),
                memberNames: validationContext.MemberNames());
        }

        if (value is int intValue)
        {
            if (otherPropertyValue is not int otherIntValue)
            {
                return null;
            }

            if (intValue > otherIntValue)
            {
                return ValidationResult.Success;
            }

            return new ValidationResult(
                errorMessage: FormatErrorMessage(validationContext.DisplayName),
                memberNames: validationContext.MemberNames());
        }

        if (value is double doubleValue)
        {
            if (otherPropertyValue is not double otherDoubleValue)
            {
                return null;
            }

            if (doubleValue > otherDoubleValue)
            {
                return ValidationResult.Success;
            }

            return new ValidationResult(
                errorMessage: FormatErrorMessage(validationContext.DisplayName),
                memberNames: validationContext.MemberNames());
        }

        // Any other type, such as decimal or long, throws once both values are present.
        throw new NotSupportedException($"The {nameof(GreaterThanAttribute)} does not current supports properties of this type.");
    }

    /// <summary>
    /// Returns the name from the first DisplayAttribute found, inherited ones included, or null
    /// when there is none.
    /// </summary>
    private static string? GetDisplayNameForProperty(PropertyInfo property)
    {
        return property
            .GetCustomAttributes<DisplayAttribute>(true)
            .Select(d => d.GetName())
            .FirstOrDefault();
    }
}
