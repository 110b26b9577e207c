/*
 * A plain in-memory stand-in for the CMS host, written from this project's call sites: helpers
 * that act for the current request, reading its user and its RequestServices.
 */
using System.Globalization;
using EPiServer.Core;
using EPiServer.Framework.Localization;
using EPiServer.Security;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;

namespace EPiServer.Forms.EditView.Internal;

public static class FormsExtensionsUI
{
    internal static HttpContext Current => new HttpContextAccessor().HttpContext ?? throw new InvalidOperationException("There is no current request.");

    /// <summary>
    /// Makes the form's language the current UI culture; an empty language changes nothing.
    /// </summary>
    public static void SetCurrentUICultureDependOnFormLanguage(string? language)
    {
        if (!string.IsNullOrEmpty(language))
        {
            Current.RequestServices.GetRequiredService<ICurrentCultureContext>().CurrentUICulture = CultureInfo.GetCultureInfo(language);
        }
    }

    /// <summary>
    /// True only for a signed-in user who may edit the form.
    /// </summary>
    public static bool HasAccessRightToReadFormData(IContent formContent)
    {
        var context = Current;
        return context.RequestServices.GetRequiredService<IContentAccessEvaluator>().HasAccess(formContent, context.User, AccessLevel.Edit);
    }
}
