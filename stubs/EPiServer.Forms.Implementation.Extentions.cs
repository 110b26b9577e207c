/*
 * A plain in-memory stand-in for the CMS host, written from this project's call sites: loading a
 * form for the current request through its RequestServices.
 */
using System.Globalization;
using EPiServer.Core;
using EPiServer.Forms.Core.Models;
using EPiServer.Forms.EditView.Internal;
using EPiServer.Forms.Implementation.Elements;
using Microsoft.Extensions.DependencyInjection;

namespace EPiServer.Forms.Implementation.Extentions;

public static class FormsExtensions
{
    /// <summary>
    /// The form with that GUID in its language, or in its master language when it lacks that one
    /// or none is given; null when there is no such form.
    /// </summary>
    public static FormContainerBlock? GetFormBlock(FormIdentity formIden)
    {
        var contentLoader = FormsExtensionsUI.Current.RequestServices.GetRequiredService<IContentLoader>();
        var language = string.IsNullOrEmpty(formIden.Language) ? CultureInfo.InvariantCulture : CultureInfo.GetCultureInfo(formIden.Language);
        return contentLoader.TryGet(formIden.Guid, new LoaderOptions { LanguageLoaderOption.FallbackWithMaster(language) }, out FormContainerBlock form) ? form : null;
    }
}
