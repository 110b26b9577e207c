/*
 * Wraps the context's member name in a one-element array for a ValidationResult, or returns null
 * when no member name is set.
 */
using System.ComponentModel.DataAnnotations;

namespace Dalnonix.Cms.Forms.Core.Content.Models.DataAnnotations;

internal static class ValidationContextExtensions
{
    public static IEnumerable<string>? MemberNames(this ValidationContext validationContext)
        => validationContext.MemberName is not null
            ? new[] { validationContext.MemberName}
            : null;
}
