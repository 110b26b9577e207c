/*
 * A plain in-memory stand-in for the CMS host, written from this project's call sites: elements
 * that carry validators, the validators' common shape and the service that builds them.
 */
namespace EPiServer.Forms.Core.Validation;

public interface IElementValidatable
{
    /// <summary>
    /// Full type names of validators joined by "|||"; a regular expression validator's name may
    /// be followed by "=" and its .NET pattern.
    /// </summary>
    string? Validators { get; set; }

    object? GetSubmittedValue();

    bool? SelfValidate(out string? validationMessage);
}

public interface IElementValidatableWithCustomMessage : IElementValidatable
{
    IEnumerable<ValidatorMessage>? ValidatorMessages { get; set; }
}

/// <summary>
/// An element's own message for the validator with that full type name.
/// </summary>
public class ValidatorMessage
{
    public string? Validator { get; set; }

    public string? Message { get; set; }
}

public class ValidationModelBase
{
    public string? Message { get; set; }
}

/// <summary>
/// Checks one submitted value by the rule its name gives. The message is the element's own one
/// for this validator, or the validator's default.
/// </summary>
public abstract class ElementValidatorBase
{
    public abstract string Description { get; }

    public ValidationModelBase? Model { get; set; }

    public virtual ValidationModelBase BuildValidationModel(IElementValidatable element) => new() { Message = MessageFor(element) };

    public abstract bool Validate(string? value, IElementValidatable element);

    protected string MessageFor(IElementValidatable element)
        => (element as IElementValidatableWithCustomMessage)?.ValidatorMessages?.FirstOrDefault(m => m.Validator == GetType().FullName)?.Message is { Length: > 0 } message
            ? message
            : DefaultMessage(element);

    protected virtual string DefaultMessage(IElementValidatable element) => Description;
}

public interface IValidationService
{
    IEnumerable<ElementValidatorBase> CreateValidatorListFromRawString(string? rawValidators);
}
