/*
 * A plain in-memory stand-in for the CMS host, written from this project's call sites: feeds of
 * selection items, which the host registers as IFeed services.
 */
namespace EPiServer.Forms.Core.Feed.Internal;

public interface IFeed
{
    string ID { get; }

    /// <summary>
    /// Caption (key) and value of each item.
    /// </summary>
    IEnumerable<KeyValuePair<string, string>> LoadItems();
}

public class FeedService(IEnumerable<IFeed> feeds)
{
    /// <summary>
    /// The registered feed with that ID, or null.
    /// </summary>
    public IFeed? GetFeed(string feedId) => feeds.FirstOrDefault(f => f.ID == feedId);
}
