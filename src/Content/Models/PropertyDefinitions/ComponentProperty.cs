/*
 * Defines a single property holding a component of a named component type, and adds its own
 * validation on top of the attribute checks.
 */
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace Dalnonix.Cms.Forms.Core.Content.Models.PropertyDefinitions;

internal sealed class ComponentProperty : ContentTypeProperty, IComponentProperty, IValidatableObject
{
    public ComponentProperty()
        : this("")
    {
    }

    /// <param name="contentType">The key of the component that this property may contain.</param>
    public ComponentProperty(string contentType)
        : base(PropertyDataType.Component)
    {
        ArgumentNullException.ThrowIfNull(contentType);
        // The key may be empty here, as it is from the parameterless constructor, but the Required
        // attribute on ContentType then fails validation.
        ContentType = contentType;
    }

    public ComponentProperty(IComponentProperty source)
        : base(source)
    {
        ArgumentNullException.ThrowIfNull(source);
        ContentType = source.ContentType;
    }

    /// <summary>
    /// An order of -99 writes the key to JSON before members that have the default order.
    /// </summary>
    [JsonPropertyOrder(-99)]
    [Required(AllowEmptyStrings = false, ErrorMessage = "The content type key is required.")]
    [MaxLength(50, ErrorMessage = "The content type key must be a string with a maximum length of '50'.")]
    public string ContentType { get; init; }

    IEnumerable<ValidationResult> IValidatableObject.Validate(ValidationContext validationContext)
    {
        if (GetType() == typeof(ComponentProperty))
        {
            // Required for this type of property doesn't make any sense, since each field instead may or may not be required on the component.
            if (Required)
            {
                // Both checks run, so a property marked both required and localized gets two
                // results. Each result names its member so the error is attached to that member.
                yield return new ValidationResult($"The required field cannot be set on properties of type '{PropertyDataType.Component}'. Set individual fields on the component type as required instead.", [nameof(Required)]);
            }

            if (Localized)
            {
                yield return new ValidationResult($"The localized field cannot be set on properties of type '{PropertyDataType.Component}'. Set individual fields on the component type as localized instead.", [nameof(Localized)]);
            }
        }
    }
}
