/*
 * A plain in-memory stand-in for the CMS host, written from this project's call sites: validators
 * built from an element's raw Validators string, and the regular expression's client model.
 */
using EPiServer.Forms.Helpers.Internal;
using EPiServer.Forms.Implementation.Validation;

namespace EPiServer.Forms.Core.Validation.Internal;

public class RegularExpressionValidationModel : ValidationModelBase
{
    public string? DotNetPattern { get; set; }
}

public class ValidationService : IValidationService
{
    /// <summary>
    /// One validator per "|||"-separated full type name of a validator class; unknown names are
    /// left out. "=" after a regular expression validator's name starts its pattern.
    /// </summary>
    public IEnumerable<ElementValidatorBase> CreateValidatorListFromRawString(string? rawValidators)
        => (rawValidators ?? "").Split("|||", StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)
            .Select(Create)
            .OfType<ElementValidatorBase>()
            .ToList();

    private static ElementValidatorBase? Create(string entry)
    {
        var parts = entry.Split('=', 2);
        if (parts[0].GetTypeByName() is not { IsAbstract: false } type || !typeof(ElementValidatorBase).IsAssignableFrom(type))
        {
            return null;
        }

        var validator = (ElementValidatorBase)Activator.CreateInstance(type)!;
        if (validator is RegularExpressionValidator && parts.Length == 2)
        {
            validator.Model = new RegularExpressionValidationModel { DotNetPattern = parts[1] };
        }

        return validator;
    }
}
