/*
 * A plain in-memory stand-in for the CMS host, written from this project's call sites: the
 * validators, each checking a submitted value by the rule its name gives. An empty value passes
 * every validator but RequiredValidator.
 */
using System.Globalization;
using System.Net.Mail;
using System.Text.RegularExpressions;
using EPiServer.Forms.Core.Validation;
using EPiServer.Forms.Core.Validation.Internal;
using EPiServer.Forms.Implementation.Elements;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Features;

namespace EPiServer.Forms.Implementation.Validation;

public class RequiredValidator : ElementValidatorBase
{
    public override string Description => "This field must be filled in.";

    public override bool Validate(string? value, IElementValidatable element) => !string.IsNullOrWhiteSpace(value);
}

public class RegularExpressionValidator : ElementValidatorBase
{
    public override string Description => "The value does not have the expected form.";

    private string? Pattern => (Model as RegularExpressionValidationModel)?.DotNetPattern;

    public override ValidationModelBase BuildValidationModel(IElementValidatable element) => new RegularExpressionValidationModel { Message = MessageFor(element), DotNetPattern = Pattern };

    public override bool Validate(string? value, IElementValidatable element) => string.IsNullOrEmpty(value) || string.IsNullOrEmpty(Pattern) || Regex.IsMatch(value, Pattern);
}

public class NumericValidator : ElementValidatorBase
{
    public override string Description => "The value must be a number.";

    public override bool Validate(string? value, IElementValidatable element) => string.IsNullOrEmpty(value) || double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out _);
}

public class EmailValidator : ElementValidatorBase
{
    public override string Description => "The value must be an e-mail address.";

    public override bool Validate(string? value, IElementValidatable element) => string.IsNullOrEmpty(value) || (MailAddress.TryCreate(value, out var address) && address.Address == value);
}

public class UrlValidator : ElementValidatorBase
{
    public override string Description => "The value must be a web address.";

    public override bool Validate(string? value, IElementValidatable element)
        => string.IsNullOrEmpty(value) || (Uri.TryCreate(value, UriKind.Absolute, out var uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps));
}

/// <summary>
/// This host shows no captcha image, so any typed answer is taken; only a missing one fails.
/// </summary>
public class CaptchaValidator : ElementValidatorBase
{
    public override string Description => "Type the characters shown in the image.";

    public override bool Validate(string? value, IElementValidatable element) => !string.IsNullOrWhiteSpace(value);
}

/// <summary>
/// The value lists file names separated by commas; each must end in one of the element's
/// comma-separated FileTypes (any type when there are none).
/// </summary>
public class AllowedExtensionsValidator : ElementValidatorBase
{
    public override string Description => "Only some types of file are allowed.";

    private static string[] FileTypes(IElementValidatable element)
        => ((element as FileUploadElementBlock)?.FileTypes ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries).Select(t => "." + t.TrimStart('.')).ToArray();

    protected override string DefaultMessage(IElementValidatable element) => $"Allowed types of file: {string.Join(", ", FileTypes(element))}.";

    public override bool Validate(string? value, IElementValidatable element)
        => FileTypes(element) is not { Length: > 0 } types ||
            (value ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries).All(file => types.Any(t => file.EndsWith(t, StringComparison.OrdinalIgnoreCase)));
}

/// <summary>
/// Each file uploaded in the current request for the element is at most FileSize megabytes (no
/// limit when FileSize is not positive).
/// </summary>
public class MaxFileSizeValidator : ElementValidatorBase
{
    public override string Description => "Files must not be larger than the size limit.";

    protected override string DefaultMessage(IElementValidatable element) => $"A file may be at most {(element as FileUploadElementBlock)?.FileSize} MB.";

    public override bool Validate(string? value, IElementValidatable element)
        => element is not FileUploadElementBlock { FileSize: > 0 } upload ||
            (new HttpContextAccessor().HttpContext?.Features.Get<IFormFeature>()?.Form?.Files.GetFiles(upload.FieldName) ?? []).All(f => f.Length <= upload.FileSize * 1024L * 1024L);
}
