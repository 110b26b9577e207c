/*
 * Defines the built-in link component type, with url, title, text and target fields, and exposes
 * it through a lookup of component types keyed by name.
 */
using System.Collections.ObjectModel;
using System.Globalization;

namespace Dalnonix.Cms.Forms.Core.Content.Models;

internal static class SystemComponentTypes
{
    public const string LinkKey = "link";


    public static readonly IContentType LinkComponent = new ContentType(LinkKey, ContentBaseType.Component)
    {
        DisplayName = "Link Component",
        Description = "Component that represents an anchor link",
        Source = ContentTypeSources.System,
        Created = DateTimeOffset.Parse("1999-01-01 00:00:00Z", CultureInfo.InvariantCulture),
        SortOrder = 2147483646,
        Properties =
        {
            { "url", new PropertyDefinitions.UrlProperty() },
            { "title", new PropertyDefinitions.StringProperty() },
            { "text", new PropertyDefinitions.StringProperty() },
            { "target", new PropertyDefinitions.StringProperty() }
        },
    };

    /// <summary>
    /// Keys match without regard to case, so "LINK" finds the link component. ToDictionary throws
    /// when two entries share a key ignoring case, and that would fail the first time this class is
    /// used.
    /// </summary>
    public static readonly IReadOnlyDictionary<string, IContentType> PublicComponents = new ReadOnlyDictionary<string, IContentType>(
        new IContentType[] { LinkComponent }.ToDictionary(c => c.Key, c => c, StringComparer.OrdinalIgnoreCase));
}
