/*
 * A plain in-memory stand-in for the CMS host, written from this project's call sites: visitor
 * groups, of which this host defines none.
 */
namespace EPiServer.Personalization.VisitorGroups;

public class VisitorGroup
{
    public Guid Id { get; init; }

    public string Name { get; init; } = "";
}

public interface IVisitorGroupRepository
{
    VisitorGroup? Load(Guid id);

    IEnumerable<VisitorGroup> List();
}

public class VisitorGroupRepository : IVisitorGroupRepository
{
    private readonly List<VisitorGroup> _visitorGroups = [];

    public VisitorGroup? Load(Guid id) => _visitorGroups.Find(g => g.Id == id);

    public IEnumerable<VisitorGroup> List() => _visitorGroups;
}
