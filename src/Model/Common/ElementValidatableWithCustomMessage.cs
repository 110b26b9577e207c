/*
 * Carries only validator messages for code expecting IElementValidatableWithCustomMessage;
 * Validators, GetSubmittedValue and SelfValidate all throw NotSupportedException, so callers may
 * use ValidatorMessages alone.
 */
using EPiServer.Forms.Core.Validation;
using System;
using System.Collections.Generic;

namespace Dalnonix.Cms.Forms.Core.Model.Common;
internal class ElementValidatableWithCustomMessage : IElementValidatableWithCustomMessage
{
    public IEnumerable<ValidatorMessage>? ValidatorMessages { get; set; }
    public string? Validators { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
    public object? GetSubmittedValue()
    {
        throw new NotSupportedException();
    }

    public bool? SelfValidate(out string? validationMessage)
    {
        throw new NotSupportedException();
    }
}
