/*
 * A plain in-memory stand-in for the CMS host, written from this project's call sites: content
 * types, named after their CLR class and made when content of that class is first saved, and
 * the repositories that this host keeps no data in.
 */
using EPiServer.Core;

namespace EPiServer.DataAbstraction;

public class ContentTypeBase(string name)
{
    public static readonly ContentTypeBase Undefined = new("Undefined");

    public static readonly ContentTypeBase Block = new("Block");

    public override string ToString() => name;
}

public class ContentType
{
    public int ID { get; init; }

    public Guid GUID { get; init; }

    public string Name { get; init; } = "";

    public string? DisplayName { get; init; }

    public string? Description { get; init; }

    public int SortOrder { get; init; }

    public DateTime? Created { get; init; }

    public DateTime? Saved { get; init; }

    public string? SavedBy { get; init; }

    public ContentTypeBase Base { get; init; } = ContentTypeBase.Block;

    public Type ModelType { get; init; } = typeof(object);
}

public interface IContentTypeRepository
{
    ContentType Load(int id);

    ContentType Load(string name);

    ContentType? Load(Guid guid);
}

public class InMemoryContentTypeRepository : IContentTypeRepository
{
    private readonly List<ContentType> _contentTypes = [];

    /// <summary>
    /// The content type of a CLR class, made on first use.
    /// </summary>
    public ContentType Load(Type modelType)
    {
        lock (_contentTypes)
        {
            var contentType = _contentTypes.Find(t => t.ModelType == modelType);
            if (contentType is null)
            {
                contentType = new ContentType { ID = _contentTypes.Count + 1, GUID = Guid.NewGuid(), Name = modelType.Name, DisplayName = modelType.Name, ModelType = modelType, Created = DateTime.UtcNow, Saved = DateTime.UtcNow };
                _contentTypes.Add(contentType);
            }

            return contentType;
        }
    }

    private ContentType? Find(Predicate<ContentType> match)
    {
        lock (_contentTypes)
        {
            return _contentTypes.Find(match);
        }
    }

    public ContentType Load(int id) => Find(t => t.ID == id) ?? throw new KeyNotFoundException($"No content type with ID {id}.");

    public ContentType Load(string name) => Find(t => t.Name == name) ?? throw new KeyNotFoundException($"No content type named '{name}'.");

    public ContentType? Load(Guid guid) => Find(t => t.GUID == guid);
}

public class PropertyDefinition
{
    public ContentType ItemTypeReference { get; init; } = new();
}

public interface IPropertyDefinitionRepository
{
    PropertyDefinition Load(int id);
}

/// <summary>
/// Property kinds come from the CLR types of the content classes, so there are no definitions.
/// </summary>
public class PropertyDefinitionRepository : IPropertyDefinitionRepository
{
    public PropertyDefinition Load(int id) => throw new KeyNotFoundException($"No property definition with ID {id}.");
}

public interface IParentRestoreRepository
{
    ContentReference GetParentLink(ContentReference contentLink);
}

/// <summary>
/// Content is never moved to the waste basket here, so there is no parent to restore.
/// </summary>
public class ParentRestoreRepository : IParentRestoreRepository
{
    public ContentReference GetParentLink(ContentReference contentLink) => ContentReference.EmptyReference;
}
