/*
 * A plain in-memory stand-in for the CMS host, written from this project's call sites: the form
 * container and the form element blocks.
 */
using EPiServer.Core;
using EPiServer.Forms.Core;
using EPiServer.Forms.Core.Models;
using EPiServer.Forms.Implementation.Elements.BaseClasses;
using EPiServer.SpecializedProperties;

namespace EPiServer.Forms.Implementation.Elements;

/// <summary>
/// A form: its settings and, in ElementsArea, its elements. Form is the runtime form that a
/// submission runs against, not a content property.
/// </summary>
public class FormContainerBlock : BlockData, IFormContainerBlock
{
    public virtual string? Title { get => GetPropertyValue<string>(); set => SetPropertyValue(value); }

    public virtual string? Description { get => GetPropertyValue<string>(); set => SetPropertyValue(value); }

    public virtual bool AllowAnonymousSubmission { get => GetPropertyValue<bool>(); set => SetPropertyValue(value); }

    public virtual bool AllowMultipleSubmission { get => GetPropertyValue<bool>(); set => SetPropertyValue(value); }

    public virtual Url? RedirectToPage { get => GetPropertyValue<Url>(); set => SetPropertyValue(value); }

    public virtual XhtmlString? SubmitSuccessMessage { get => GetPropertyValue<XhtmlString>(); set => SetPropertyValue(value); }

    public virtual ContentArea? ElementsArea { get => GetPropertyValue<ContentArea>(); set => SetPropertyValue(value); }

    public virtual int PartialSubmissionRetentionPeriod { get => GetPropertyValue<int>(); set => SetPropertyValue(value); }

    public virtual int FinalizedSubmissionRetentionPeriod { get => GetPropertyValue<int>(); set => SetPropertyValue(value); }

    public virtual bool AllowExposingDataFeeds { get => GetPropertyValue<bool>(); set => SetPropertyValue(value); }

    public virtual string? SendEmailAfterSubmissionActor { get => GetPropertyValue<string>(); set => SetPropertyValue(value); }

    public virtual string? CallWebhookAfterSubmissionActor { get => GetPropertyValue<string>(); set => SetPropertyValue(value); }

    public Form? Form { get; set; }
}

/// <summary>
/// AutoComplete is an AutoCompleteSelectionFactory value; Forms_ExternalSystemsFieldMappings
/// lists the external fields that suggest values for it.
/// </summary>
public class TextboxElementBlock : ValidatableElementBlockBase
{
    public virtual int AutoComplete { get => GetPropertyValue<int>(); set => SetPropertyValue(value); }

    public virtual string? Forms_ExternalSystemsFieldMappings { get => GetPropertyValue<string>(); set => SetPropertyValue(value); }
}

public class NumberElementBlock : ValidatableElementBlockBase
{
}

public class UrlElementBlock : ValidatableElementBlockBase
{
}

public class SelectionElementBlock : SelectionElementBlockBase
{
}

public class ChoiceElementBlock : SelectionElementBlockBase
{
}

public class ImageChoiceElementBlock : ValidatableElementBlockBase
{
    public virtual LinkItemCollection? Items { get => GetPropertyValue<LinkItemCollection>(); set => SetPropertyValue(value); }

    public virtual bool AllowMultiSelect { get => GetPropertyValue<bool>(); set => SetPropertyValue(value); }
}

/// <summary>
/// FileTypes are comma-separated extensions; FileSize is the largest file in megabytes.
/// </summary>
public class FileUploadElementBlock : ValidatableElementBlockBase
{
    public virtual string? FileTypes { get => GetPropertyValue<string>(); set => SetPropertyValue(value); }

    public virtual int FileSize { get => GetPropertyValue<int>(); set => SetPropertyValue(value); }
}

public class CaptchaElementBlock : ValidatableElementBlockBase
{
}

/// <summary>
/// Starts a new step of the form.
/// </summary>
public class FormStepBlock : ElementBlockBase
{
}

public class SubmitButtonElementBlock : ElementBlockBase
{
}

public class ResetButtonElementBlock : ElementBlockBase
{
}
