/*
 * Adds helpers that read language, version, routing and child information from EPiServer content
 * by testing which optional interfaces an item implements. Each helper returns a neutral value,
 * such as an empty string, no locales or the published status, when the interface is absent.
 */
using EPiServer;
using EPiServer.Core;
using EPiServer.DataAbstraction;
using EPiServer.DataAccess;
using EPiServer.Web.Routing;
using System.Runtime.CompilerServices;
using ContentReference = EPiServer.Core.ContentReference;
using VersionStatus = EPiServer.Core.VersionStatus;

namespace Dalnonix.Cms.Forms.Core.Content;

internal static class EPiContentExtensions
{
    public static bool HasChildren(this IContentRepository epiContentRepository, ContentReference contentReference)
    {
        // Asks for at most one child, starting at index 0, so the check does not load the whole
        // child list.
        return epiContentRepository.GetChildren<IContent>(contentReference, System.Globalization.CultureInfo.InvariantCulture, 0, 1).Any();
    }

    public static IContent CreateWritableClone(this IContent content)
    {
        // A writable item is returned as the same instance, so callers get a copy only when the
        // item was read-only.
        if (content is EPiServer.Data.Entity.IReadOnly readOnlyContent && readOnlyContent.IsReadOnly)
        {
            return (IContent)readOnlyContent.CreateWritableClone();
        }

        return content;
    }

    public static string Locale(this IContent content)
    {
        return content is ILocale contentWithLanguage ? contentWithLanguage.Language.Name : string.Empty;
    }

    /// <summary>
    /// A localizable item lists all its languages, an item with just a locale lists that one, and
    /// any other item lists none.
    /// </summary>
    public static IEnumerable<string> ExistingLocales(this IContent content)
    {
        if (content is ILocalizable localizable)
        {
            return localizable.ExistingLanguages.Select(x => x.Name);
        }

        if (content is ILocale locale)
        {
            return new[]{locale.Language.Name};
        }

        return Enumerable.Empty<string>();
    }

    public static VersionStatus Status(this IContent content)
    {
        return content is IVersionable versionable ? versionable.Status : VersionStatus.Published;
    }

    public static bool IsVersionable(this IContent content)
    {
        return content is IVersionable;
    }

    public static bool IsLocalizable(this IContent content)
    {
        return content is ILocalizable;
    }

    public static bool CanReturnLocale(this IContent content)
    {
        return content is ILocale;
    }

    public static string MasterLanguage(this IContent content)
    {
        return (content as ILocalizable)?.MasterLanguage.Name ?? "";
    }

    public static bool IsMasterLanguage(this IContent content)
    {
        // An item that is not localizable counts as its own master language.
        return content is not ILocalizable localizable || localizable.Language.Equals(localizable.MasterLanguage);
    }

    public static bool IsPendingPublish(this IContent content)
    {
        return (content as IVersionable)?.IsPendingPublish == true;
    }

    public static bool IsRoutable(this IContent content)
    {
        return content is IRoutable;
    }

    public static string RouteSegment(this IContent content)
    {
        return (content as IRoutable)?.RouteSegment ?? string.Empty;
    }

    internal static SaveAction Command(this SaveAction action)
    {
        // Clears every bit above the lowest seven, so actions that differ only in higher bits
        // yield the same command.
        const SaveAction commandMask = (SaveAction)0x7F;
        return action & commandMask;
    }
}
