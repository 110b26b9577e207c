/*
 * A plain in-memory stand-in for the CMS host, written from this project's call sites: what form
 * elements share. Their content properties are the public properties of the PropertyData kinds
 * that BlockData knows.
 */
using EPiServer.Core;
using EPiServer.Forms.Core;
using EPiServer.Forms.Core.Validation;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Features;

namespace EPiServer.Forms.Implementation.Elements.BaseClasses;

/// <summary>
/// An element with a label and the condition that shows or hides it: Conditions is JSON of
/// field (content ID), operator and value; SatisfiedAction names ShowAction or HideAction;
/// ConditionCombination is a ConditionCombination value.
/// </summary>
public abstract class ElementBlockBase : BlockData, IElementBlock
{
    public virtual string? Label { get => GetPropertyValue<string>(); set => SetPropertyValue(value); }

    public virtual string? Conditions { get => GetPropertyValue<string>(); set => SetPropertyValue(value); }

    public virtual string? SatisfiedAction { get => GetPropertyValue<string>(); set => SetPropertyValue(value); }

    public virtual int ConditionCombination { get => GetPropertyValue<int>(); set => SetPropertyValue(value); }

    public virtual int DependCondition { get => GetPropertyValue<int>(); set => SetPropertyValue(value); }

    /// <summary>
    /// The name its value is posted and stored under.
    /// </summary>
    internal string FieldName => "__field_" + ContentGuid.ToString("N");
}

public abstract class ValidatableElementBlockBase : ElementBlockBase, IElementValidatableWithCustomMessage
{
    public virtual string? Validators { get => GetPropertyValue<string>(); set => SetPropertyValue(value); }

    public IEnumerable<ValidatorMessage>? ValidatorMessages { get; set; }

    /// <summary>
    /// The value posted for this element in the current request.
    /// </summary>
    public object? GetSubmittedValue() => (string?)new HttpContextAccessor().HttpContext?.Features.Get<IFormFeature>()?.Form?[FieldName];

    /// <summary>
    /// Elements here have no checks besides their validators.
    /// </summary>
    public bool? SelfValidate(out string? validationMessage)
    {
        validationMessage = null;
        return null;
    }
}

/// <summary>
/// Items is JSON of caption and value pairs; Feed names a feed whose items replace them.
/// </summary>
public abstract class SelectionElementBlockBase : ValidatableElementBlockBase
{
    public virtual string? Items { get => GetPropertyValue<string>(); set => SetPropertyValue(value); }

    public virtual string? Feed { get => GetPropertyValue<string>(); set => SetPropertyValue(value); }

    public virtual bool AllowMultiSelect { get => GetPropertyValue<bool>(); set => SetPropertyValue(value); }
}
