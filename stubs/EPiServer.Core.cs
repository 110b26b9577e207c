/*
 * A plain in-memory stand-in for the CMS host, written from this project's call sites: the content
 * model (content items as blocks whose values are held as PropertyData objects, references and
 * loader options) and the content store behind IContentRepository and IContentLoader. Each item
 * has an int ID, a GUID (its permanent link), a master language with language branches, and
 * versions (work IDs) with a status.
 */
using System.Collections;
using System.Globalization;
using System.Runtime.CompilerServices;
using EPiServer.DataAbstraction;
using EPiServer.DataAccess;
using EPiServer.SpecializedProperties;
using EPiServer.Web;

namespace EPiServer.Core;

public interface IContentData
{
    PropertyDataCollection Property { get; }
}

public interface IContent : IContentData
{
    string Name { get; set; }

    ContentReference ContentLink { get; set; }

    ContentReference ParentLink { get; set; }

    Guid ContentGuid { get; set; }

    int ContentTypeID { get; set; }

    bool IsDeleted { get; set; }
}

public interface ILocale
{
    CultureInfo Language { get; }
}

public interface ILocalizable : ILocale
{
    CultureInfo MasterLanguage { get; }

    IEnumerable<CultureInfo> ExistingLanguages { get; }
}

public interface IVersionable
{
    VersionStatus Status { get; }

    DateTime? StartPublish { get; }

    DateTime? StopPublish { get; }

    bool IsPendingPublish { get; }
}

public interface IChangeTrackable
{
    DateTime Saved { get; }

    string ChangedBy { get; }
}

public interface IRoutable
{
    string RouteSegment { get; }
}

public interface IContentMedia : IContent
{
}

public enum VersionStatus
{
    CheckedOut,
    AwaitingApproval,
    Rejected,
    Published,
    PreviouslyPublished,
    Scheduled,
    InReview
}

/// <summary>
/// Points at a content item by ID and, when WorkID is set, at one of its versions.
/// </summary>
public class ContentReference
{
    public static readonly ContentReference EmptyReference = new(0);

    public static readonly ContentReference WasteBasket = new(2);

    public ContentReference(int id)
        : this(id, 0, null)
    {
    }

    /// <param name="loadPublishedOrLatest">Without a work ID the store always gives the published version, or the latest when none is published.</param>
    public ContentReference(int id, int workId, string? providerName, bool loadPublishedOrLatest = false)
    {
        // This stub does not keep the last constructor argument; in the CMS it is stored on the
        // reference as GetPublishedOrLatest.
        ID = id;
        WorkID = workId;
        ProviderName = providerName;
    }

    public int ID { get; }

    public int WorkID { get; set; }

    public string? ProviderName { get; }

    public ContentReference CreateWritableClone() => (ContentReference)MemberwiseClone();

    public static bool IsNullOrEmpty(ContentReference? contentLink) => contentLink is null || contentLink.ID == 0;

    /// <summary>
    /// Reads "12" or "12_5" (ID and work ID).
    /// </summary>
    public static bool TryParse(string? value, out ContentReference result)
    {
        var parts = (value ?? "").Split('_');
        result = EmptyReference;
        // This stub rejects a third part, while the CMS also reads a provider name after a second
        // underscore, the form its ToString produces.
        if (parts.Length > 2 || !int.TryParse(parts[0], NumberStyles.None, CultureInfo.InvariantCulture, out var id))
        {
            return false;
        }

        var workId = 0;
        if (parts.Length == 2 && !int.TryParse(parts[1], NumberStyles.None, CultureInfo.InvariantCulture, out workId))
        {
            return false;
        }

        result = new ContentReference(id, workId, null);
        return true;
    }

    public override bool Equals(object? obj) => obj is ContentReference other && other.ID == ID && other.WorkID == WorkID && other.ProviderName == ProviderName;

    public override int GetHashCode() => HashCode.Combine(ID, WorkID, ProviderName);

    public static bool operator ==(ContentReference? left, ContentReference? right) => left?.Equals(right) ?? right is null;

    public static bool operator !=(ContentReference? left, ContentReference? right) => !(left == right);
}

/// <summary>
/// A reference known only by the GUID of content that could not be found.
/// </summary>
public class UnresolvedContentReference(Guid contentGuid) : ContentReference(0)
{
    public Guid ContentGuid { get; } = contentGuid;
}

public enum LanguageFallback
{
    Specific,
    FallbackWithMaster,
    MasterLanguage
}

public class LanguageLoaderOption
{
    public CultureInfo? Language { get; private init; }

    public LanguageFallback Fallback { get; private init; }

    public static LanguageLoaderOption Specific(CultureInfo? language) => new() { Language = language, Fallback = LanguageFallback.Specific };

    public static LanguageLoaderOption FallbackWithMaster(CultureInfo? language) => new() { Language = language, Fallback = LanguageFallback.FallbackWithMaster };

    public static LanguageLoaderOption MasterLanguage() => new() { Fallback = LanguageFallback.MasterLanguage };
}

public class LoaderOptions : IEnumerable<LanguageLoaderOption>
{
    private readonly List<LanguageLoaderOption> _options = [];

    public void Add(LanguageLoaderOption option) => _options.Add(option);

    public IEnumerator<LanguageLoaderOption> GetEnumerator() => _options.GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
}

/// <summary>
/// One value of a content item, held under its property name.
/// </summary>
public abstract class PropertyData
{
    public string Name { get; set; } = "";

    public virtual object? Value { get; set; }

    public virtual bool IsNull => Value is null or "";

    public bool IsMetaData { get; set; }

    public bool IsLanguageSpecific { get; set; } = true;

    public bool IsModified { get; set; }

    public int PropertyDefinitionID { get; set; }

    public abstract Type PropertyValueType { get; }

    public virtual void Clear() => Value = null;

    public virtual object SaveData() => Value!;

    public virtual void LoadData(object value) => Value = value;

    public virtual PropertyData CreateWritableClone() => (PropertyData)MemberwiseClone();
}

public class PropertyString : PropertyData
{
    public string String { get => (string)Value!; set => Value = value; }

    public override Type PropertyValueType => typeof(string);
}

public class PropertyLongString : PropertyData
{
    public string LongString { get => (string)Value!; set => Value = value; }

    public override Type PropertyValueType => typeof(string);
}

public class PropertyBoolean : PropertyData
{
    public bool? Boolean { get => (bool?)Value; set => Value = value; }

    public override Type PropertyValueType => typeof(bool);
}

public class PropertyNumber : PropertyData
{
    public int? Number { get => (int?)Value; set => Value = value; }

    public override Type PropertyValueType => typeof(int);
}

public class PropertyFloatNumber : PropertyData
{
    public double? FloatNumber { get => (double?)Value; set => Value = value; }

    public override Type PropertyValueType => typeof(double);
}

public class PropertyDate : PropertyData
{
    public DateTime? Date { get => (DateTime?)Value; set => Value = value; }

    public override Type PropertyValueType => typeof(DateTime);
}

public class CategoryList(IEnumerable<int> categories) : List<int>(categories)
{
}

public class PropertyCategory : PropertyData
{
    public CategoryList Category { get => (CategoryList)Value!; set => Value = value; }

    public override Type PropertyValueType => typeof(CategoryList);
}

public class PropertyContentReference : PropertyData
{
    public ContentReference ContentLink { get => (ContentReference)Value!; set => Value = value; }

    public Guid? GuidValue { get; set; }

    public override Type PropertyValueType => typeof(ContentReference);
}

/// <summary>
/// HTML text; its fragments are the text and the permanent-link URLs found in href and src.
/// </summary>
public class XhtmlString(string html)
{
    public IEnumerable<Html.StringParsing.IStringFragment> Fragments => Html.StringParsing.UrlFragment.Split(html);

    public override string ToString() => html;
}

public class PropertyXhtmlString : PropertyData
{
    public XhtmlString XhtmlString { get => (XhtmlString)Value!; set => Value = value; }

    public override Type PropertyValueType => typeof(XhtmlString);
}

public class ContentArea
{
    public IList<ContentAreaItem> Items { get; } = new List<ContentAreaItem>();
}

public class ContentAreaItem
{
    public ContentReference ContentLink { get; set; } = ContentReference.EmptyReference;

    public Guid ContentGuid { get; set; }

    public BlockData? InlineBlock { get; set; }

    public IDictionary<string, string> RenderSettings { get; } = new Dictionary<string, string>();

    public IEnumerable<string>? AllowedRoles { get; set; }

    public string? ContentGroup { get; set; }
}

public class PropertyContentArea : PropertyData
{
    public ContentArea ContentArea { get => (ContentArea)Value!; set => Value = value; }

    public override Type PropertyValueType => typeof(ContentArea);
}

public abstract class PropertyJson : PropertyData
{
}

public abstract class PropertyList : PropertyJson
{
}

public abstract class PropertyCollection : PropertyData
{
    public IList ListValues => (IList)Value!;
}

public class PropertyBlock : PropertyData, IPropertyBlock
{
    public BlockData Block { get => (BlockData)Value!; set => Value = value; }

    public int ContentTypeID => Block.ContentTypeID;

    public PropertyDataCollection Property => Block.Property;

    public override Type PropertyValueType => typeof(BlockData);
}

public class PropertyDataCollection : IEnumerable<PropertyData>
{
    private readonly List<PropertyData> _properties = [];

    public PropertyData? this[string name] => _properties.Find(p => p.Name.Equals(name, StringComparison.OrdinalIgnoreCase));

    public void Add(PropertyData property) => _properties.Add(property);

    public IEnumerator<PropertyData> GetEnumerator() => _properties.GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
}

/// <summary>
/// Content made of typed properties. The public read/write properties that a subclass declares
/// with a CLR type listed in Kinds become its PropertyData, in declaration order; they read and
/// write their value through GetPropertyValue and SetPropertyValue.
/// </summary>
public abstract class BlockData : IContent, ILocalizable, IVersionable, IChangeTrackable, IRoutable, Data.Entity.IReadOnly
{
    private static readonly Dictionary<Type, Func<PropertyData>> Kinds = new()
    {
        [typeof(string)] = () => new PropertyString(),
        [typeof(XhtmlString)] = () => new PropertyXhtmlString(),
        [typeof(bool)] = () => new PropertyBoolean(),
        [typeof(int)] = () => new PropertyNumber(),
        [typeof(double)] = () => new PropertyFloatNumber(),
        [typeof(DateTime)] = () => new PropertyDate(),
        [typeof(Url)] = () => new PropertyUrl(),
        [typeof(ContentReference)] = () => new PropertyContentReference(),
        [typeof(ContentArea)] = () => new PropertyContentArea(),
        [typeof(LinkItemCollection)] = () => new PropertyLinkCollection(),
    };

    protected BlockData()
    {
        foreach (var property in GetType().GetProperties())
        {
            if (property.DeclaringType != typeof(BlockData) && property.CanWrite && Kinds.TryGetValue(Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType, out var create))
            {
                var data = create();
                data.Name = property.Name;
                Property.Add(data);
            }
        }
    }

    public PropertyDataCollection Property { get; private set; } = new();

    protected T? GetPropertyValue<T>([CallerMemberName] string name = "") => Property[name]?.Value is T value ? value : default;

    protected void SetPropertyValue<T>(T? value, [CallerMemberName] string name = "") => Property[name]!.Value = value;

    public string Name { get; set; } = "";

    public ContentReference ContentLink { get; set; } = ContentReference.EmptyReference;

    public ContentReference ParentLink { get; set; } = ContentReference.EmptyReference;

    public Guid ContentGuid { get; set; }

    public int ContentTypeID { get; set; }

    public bool IsDeleted { get; set; }

    public CultureInfo Language { get; set; } = CultureInfo.InvariantCulture;

    public CultureInfo MasterLanguage { get; set; } = CultureInfo.InvariantCulture;

    public IEnumerable<CultureInfo> ExistingLanguages { get; set; } = [];

    public VersionStatus Status { get; set; }

    public DateTime? StartPublish { get; set; }

    public DateTime? StopPublish { get; set; }

    public bool IsPendingPublish { get; set; }

    public DateTime Saved { get; set; }

    public string ChangedBy { get; set; } = "";

    public string RouteSegment { get; set; } = "";

    /// <summary>
    /// This stub always gives false, so loaded content can be changed in place; in the CMS, content
    /// from the loader is read-only until CreateWritableClone is called.
    /// </summary>
    public bool IsReadOnly => false;

    /// <summary>
    /// Copies the item with its own copies of the PropertyData objects.
    /// </summary>
    public object CreateWritableClone()
    {
        var clone = (BlockData)MemberwiseClone();
        clone.Property = new PropertyDataCollection();
        foreach (var property in Property)
        {
            clone.Property.Add(property.CreateWritableClone());
        }

        return clone;
    }
}

/// <summary>
/// Content that is a page of the site.
/// </summary>
public abstract class PageData : BlockData
{
}

public interface IBlockPropertyFactory
{
    BlockData Create(Guid contentTypeGuid);
}

/// <summary>
/// Creates a block of the content type with that GUID.
/// </summary>
public class BlockPropertyFactory(IContentTypeRepository contentTypeRepository) : IBlockPropertyFactory
{
    public BlockData Create(Guid contentTypeGuid) => (BlockData)Activator.CreateInstance(contentTypeRepository.Load(contentTypeGuid)!.ModelType)!;
}

public class ContentAssetFolder
{
    public ContentReference ContentLink { get; set; } = ContentReference.EmptyReference;
}

/// <summary>
/// This host keeps no asset folders, so no content has one.
/// </summary>
public class ContentAssetHelper
{
    public virtual ContentAssetFolder? GetAssetFolder(ContentReference contentLink) => null;

    /// <summary>
    /// Returns null in this stub; in the CMS it creates the asset folder when there is none and
    /// returns it.
    /// </summary>
    public virtual ContentAssetFolder? GetOrCreateAssetFolder(ContentReference contentLink) => null;
}

public interface IContentRepository : IContentLoader
{
    IEnumerable<T> GetChildren<T>(ContentReference contentLink, CultureInfo language, int startIndex, int maxRows)
        where T : IContentData;

    ContentReference Save(IContent content, SaveAction action);
}

/// <summary>
/// The content store. Saving assigns the ID and GUID of new content, and a new work ID to every
/// saved version; saving content whose ID is known in another language adds a language branch.
/// Published versions replace the earlier published one of their language, which becomes
/// PreviouslyPublished, while other saves add drafts (CheckedOut).
/// </summary>
public class InMemoryContentRepository(InMemoryContentTypeRepository contentTypeRepository) : IContentRepository, IPermanentLinkMapper
{
    private readonly List<BlockData> _versions = [];
    private int _lastId = 2;
    private int _lastWorkId;

    public ContentReference Save(IContent content, SaveAction action)
    {
        lock (_versions)
        {
            var version = (BlockData)((BlockData)content).CreateWritableClone();
            var first = _versions.Find(v => v.ContentLink.ID == content.ContentLink.ID);
            var id = first?.ContentLink.ID ?? ++_lastId;
            version.ContentLink = new ContentReference(id, ++_lastWorkId, null);
            version.ContentGuid = first?.ContentGuid ?? (content.ContentGuid == Guid.Empty ? Guid.NewGuid() : content.ContentGuid);
            version.MasterLanguage = first?.MasterLanguage ?? version.Language;
            version.ContentTypeID = contentTypeRepository.Load(content.GetType()).ID;
            version.Saved = DateTime.UtcNow;
            version.RouteSegment = version.RouteSegment.Length > 0 ? version.RouteSegment : version.Name.ToLowerInvariant().Replace(' ', '-');
            version.Status = VersionStatus.CheckedOut;
            if (action == SaveAction.Publish)
            {
                foreach (var published in _versions.Where(v => v.ContentLink.ID == id && v.Language.Equals(version.Language) && v.Status == VersionStatus.Published))
                {
                    published.Status = VersionStatus.PreviouslyPublished;
                }

                version.Status = VersionStatus.Published;
                version.StartPublish ??= version.Saved;
            }

            version.IsPendingPublish = !_versions.Any(v => v.ContentLink.ID == id && v.Language.Equals(version.Language) && v.Status != VersionStatus.CheckedOut) && version.Status == VersionStatus.CheckedOut;
            _versions.Add(version);
            return version.ContentLink.CreateWritableClone();
        }
    }

    /// <summary>
    /// With a work ID, that version; without one, the published version of the language, or its
    /// latest when none is published. The language comes from the first loader option: Specific
    /// loads only that language (the invariant culture meaning the master language),
    /// FallbackWithMaster falls back to the master language.
    /// </summary>
    private BlockData? Load(int id, int workId, LoaderOptions options)
    {
        lock (_versions)
        {
            var versions = _versions.Where(v => v.ContentLink.ID == id).ToList();
            if (versions.Count == 0)
            {
                return null;
            }

            var option = options.FirstOrDefault() ?? LanguageLoaderOption.FallbackWithMaster(CultureInfo.CurrentUICulture);
            var master = versions[0].MasterLanguage;
            var language = option.Fallback == LanguageFallback.MasterLanguage || option.Language is null || option.Language.Equals(CultureInfo.InvariantCulture) ? master : option.Language;
            var branch = versions.Where(v => v.Language.Equals(language)).ToList();
            if (branch.Count == 0 && option.Fallback == LanguageFallback.FallbackWithMaster)
            {
                branch = versions.Where(v => v.Language.Equals(master)).ToList();
            }

            var version = workId > 0
                ? branch.Find(v => v.ContentLink.WorkID == workId)
                : branch.FindLast(v => v.Status == VersionStatus.Published) ?? branch.LastOrDefault();
            if (version is null)
            {
                return null;
            }

            var clone = (BlockData)version.CreateWritableClone();
            clone.ContentLink = version.ContentLink.CreateWritableClone();
            clone.ExistingLanguages = versions.Select(v => v.Language).Distinct().ToList();
            return clone;
        }
    }

    private int IdOf(Guid contentGuid)
    {
        lock (_versions)
        {
            return _versions.Find(v => v.ContentGuid == contentGuid)?.ContentLink.ID ?? 0;
        }
    }

    private static bool Found<T>(BlockData? content, out T result)
    {
        result = content is T typed ? typed : default!;
        return content is T;
    }

    public bool TryGet<T>(ContentReference contentLink, LoaderOptions options, out T content)
        where T : IContentData => Found(Load(contentLink.ID, contentLink.WorkID, options), out content);

    public bool TryGet<T>(ContentReference contentLink, CultureInfo language, out T content)
        where T : IContentData => TryGet(contentLink, new LoaderOptions { LanguageLoaderOption.Specific(language) }, out content);

    public bool TryGet<T>(Guid contentGuid, out T content)
        where T : IContentData => TryGet(contentGuid, new LoaderOptions(), out content);

    public bool TryGet<T>(Guid contentGuid, LoaderOptions options, out T content)
        where T : IContentData => Found(Load(IdOf(contentGuid), 0, options), out content);

    public IEnumerable<T> GetChildren<T>(ContentReference contentLink, CultureInfo language, int startIndex, int maxRows)
        where T : IContentData
    {
        List<int> children;
        lock (_versions)
        {
            children = _versions.Where(v => v.ParentLink.ID == contentLink.ID).Select(v => v.ContentLink.ID).Distinct().ToList();
        }

        return children.Select(id => Load(id, 0, new LoaderOptions { LanguageLoaderOption.FallbackWithMaster(language) })).OfType<T>().Skip(startIndex).Take(maxRows);
    }

    /// <summary>
    /// The published version of the content with that route segment in that language.
    /// </summary>
    internal BlockData? FindByRoute(string language, string routeSegment)
    {
        lock (_versions)
        {
            return _versions.FindLast(v => v.Status == VersionStatus.Published && v.Language.Name.Equals(language, StringComparison.OrdinalIgnoreCase) && v.RouteSegment == routeSegment);
        }
    }

    public PermanentLinkMap? Find(Guid guid)
    {
        var id = IdOf(guid);
        return id == 0 ? null : new PermanentLinkMap(guid, new ContentReference(id));
    }

    public PermanentLinkMap? Find(ContentReference contentLink)
    {
        lock (_versions)
        {
            var content = _versions.Find(v => v.ContentLink.ID == contentLink.ID);
            return content is null ? null : new PermanentLinkMap(content.ContentGuid, new ContentReference(content.ContentLink.ID));
        }
    }
}
